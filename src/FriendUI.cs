using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 好友界面: one FriendItem row per friend, made from the friendItem template; PK opens the
/// operation panel under that row.
/// </summary>
public class FriendUI : MonoBehaviour
{
    public UIGrid grid;
    public FriendItem friendItem;
    public FriendOperation operation;

    private List<FriendItem> items = new List<FriendItem>();

    void Awake()
    {
        friendItem.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        RefFriend();
    }

    /// <summary>
    /// Rows are reused; the ones beyond the friend count are hidden. Also sent upwards by FriendItem.
    /// </summary>
    void RefFriend()
    {
        operation.Hide();
        rqback_FriendList_result[] friends = DataManager.instance.FriendsData;
        int count = friends == null ? 0 : friends.Length;
        for (int i = 0; i < count; i++)
        {
            if (i == items.Count)
            {
                items.Add(NGUITools.AddChild(grid.gameObject, friendItem.gameObject).GetComponent<FriendItem>());
            }
            items[i].gameObject.SetActive(true);
            items[i].SetData(friends[i], OnPKClick);
        }
        for (int i = count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        grid.Reposition();
    }

    void OnPKClick(FriendItem item)
    {
        operation.Show(item.transform, item.Data);
    }

    /// <summary>
    /// 拖动列表时收起操作面板
    /// </summary>
    void onDragStarted()
    {
        operation.Hide();
    }

    public void OnAddBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowTopUI(UIController.ADDFRIENDUI_PATH);
    }

    public void OnBackBtnClick()
    {
        DataManager.instance.Play(DataManager.BUTTON_SOUND);
        UIController.Instance.ShowMainUI();
    }
}
