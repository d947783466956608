/*
 * Shows a list of data objects by recycling the grid's children as item views. RefeshGrid hides
 * every existing child and then reactivates one per list entry, instantiating item when entries
 * outnumber children. Each view and its entry go to itemAction, and then the scroll view and grid
 * are repositioned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PanelGrid : MonoBehaviour {

	public UIGrid grid;
	public UIScrollView scrollview;
	
	public GameObject item;
	
	public List<object> list;
	public Action<Transform,object> itemAction;

	List<Transform> childList = new List<Transform>();
	
	public void RefeshGrid(){
		childList = grid.GetChildList();
		
		int childCount = childList.Count;
		
		// 全部先隐藏
		for(int i=0; i<childCount; i++){
			childList[i].gameObject.SetActive(false);
		}

		// A null or empty list leaves every child hidden and skips repositioning.
		if(list == null || list.Count == 0){
			return;
		}

		int count = list.Count;
		GameObject temp = null;
		for(int i=0; i<count; i++){
			if(i<childCount){
				temp = childList[i].gameObject;
			}else{
				temp = Instantiate(item) as GameObject;
				grid.AddChild(temp.transform);
				// 数据设置
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localEulerAngles = Vector3.zero;
				temp.transform.localScale = Vector3.one;
				childList.Add(temp.transform);
			}
			
			temp.SetActive(true);
			
			if(itemAction != null){
				itemAction(temp.transform,list[i]);
			}
			
		}
		
		Resposition();
		
	}
	
	void Resposition(){
		scrollview.ResetPosition();
		grid.Reposition();
	}
}
