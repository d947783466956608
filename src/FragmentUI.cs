/*
 * Lists every fragment in a grid, binding each cell's FragmentItem, and returns to the main UI on
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin_common;

public class FragmentUI :MonoBehaviour
{
    public GameObject fragmentItem_p;
    public PanelGrid panelGrid;

    void Awake()
    {
        panelGrid.itemAction = OnItemAction;
    }

    void OnEnable()
    {
        // The list is rebuilt on each enable, so counts changed elsewhere are shown.
        List<object> l = new List<object>();
        foreach (var item in DataManager.instance.getFraments)
        {
            l.Add(item);
        }

        panelGrid.list = l;
        panelGrid.RefeshGrid();
    }

    void OnItemAction(Transform t,object o)
    {
        FragmentItem item = t.GetComponent<FragmentItem>();
        item.SetData(o as Fragment);
    }

    public void OnBackBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowMainUI();
    }
}
