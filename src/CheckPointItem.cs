using UnityEngine;

/// <summary>
/// Holds the parts of one level entry, which CheckpointUI fills for each level.
/// </summary>
public class CheckPointItem : MonoBehaviour
{
    public UISprite checkpoint_Sprite; // 背景图片

    public UILabel nameLabel; //关卡名称

    public UILabel mes; // 描述

    public UISprite lockSprite; // 锁

    public UISprite selectMask;  // 选中

    public GameObject costObj; //花费

    public UILabel cost; // 花费

    public UITable stars; //星星

    public UIEventTrigger trigger;
}
