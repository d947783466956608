/*
 * Fills a UITable from list, reusing existing children and cloning item only for extra entries. It
 * then calls itemAction on each shown child and repositions the table.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TableGrid : MonoBehaviour
{
    public UITable table;
    public GameObject item;

    public List<object> list;
    public Action<Transform, object> itemAction;

    private List<Transform> childList = new List<Transform>();

    public void RefeshGrid()
    {
        childList = table.GetChildList();
        int childCount = childList.Count;
        for (int i = 0; i < childCount; i++)
        {
            childList[i].gameObject.SetActive(false);
        }
        // All children stay hidden and no reposition happens when the list is null or empty.
        if (list == null || list.Count == 0)
        {
            return;
        }
        int listCount = list.Count;
        GameObject go = null;
        for (int i = 0; i < listCount; i++)
        {
            // Example: with 3 children and 5 entries, children 0 to 2 are reused and two clones
            // are added; with 5 children and 3 entries, the last two children stay hidden.
            if (i < childCount)
            {
                go = childList[i].gameObject;
            }
            else
            {
                go = Instantiate(item) as GameObject;
                go.transform.parent = table.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                childList.Add(go.transform);
            }
            go.SetActive(true);
            if (itemAction != null) itemAction(go.transform, list[i]);
        }
        table.Reposition();
    }
}
