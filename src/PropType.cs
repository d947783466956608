/// <summary>
/// 道具类型; non-zero values mark the lists a prop belongs to and order them.
/// </summary>
public class PropType
{
    /// <summary>
    /// 角色: 装备, 饰品
    /// </summary>
    public class Character
    {
        public int equip;
        public int accessories;
    }

    /// <summary>
    /// 商店: 珍宝, 道具
    /// </summary>
    public class Shop
    {
        public int treasure;
        public int propp;
    }

    public Character character;
    public Shop shop;
    /// <summary>
    /// 战斗道具
    /// </summary>
    public int fight;
}
