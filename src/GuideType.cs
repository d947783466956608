/// <summary>
/// 新手引导类型 (UIButton/UIEventTrigger.guideType); each member names the Player value that holds
/// its step.
/// </summary>
public enum GuideType
{
    /// <summary>
    /// 新手跑酷及主界面
    /// </summary>
    isNew = 0,
    /// <summary>
    /// 换装界面
    /// </summary>
    New_dressUI = 1,
    /// <summary>
    /// 战斗道具界面
    /// </summary>
    New_fightUI = 2,
    /// <summary>
    /// 复活界面
    /// </summary>
    New_reliveUI = 3,
    /// <summary>
    /// 好友界面
    /// </summary>
    New_FriendUI = 4,
    /// <summary>
    /// 掠夺界面
    /// </summary>
    New_PlunderUI = 5
}
