/// <summary>
/// 商店道具操作 (ShopUI.Operate)
/// </summary>
public static class PropOperate
{
    /// <summary>
    /// 购买/升级
    /// </summary>
    public const int up = 0;
    /// <summary>
    /// 赠送好友
    /// </summary>
    public const int give = 1;
    /// <summary>
    /// 向好友求助
    /// </summary>
    public const int seekHelp = 2;
}
