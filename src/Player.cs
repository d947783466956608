/*
 * Keeps one local player's profile in PlayerPrefs through static properties on Player; most of
 * them read or write a single key and supply a default when that key is absent. List data (props,
 * fragments, use history, recommended friends and free props) is stored as LitJson text and parsed
 * again on every read. Some getters also write back: props drops expired items and saves the
 * pruned list, energy adds one point per elapsed minute up to 25 and moves its refresh timestamp,
 * and freeRewardTimes resets to 2 on a new day. isCanPlay and userPropFromID build on these
 * getters to spend 5 energy or take one item, and userPropFromID records every use in useprops
 * through recordUsePorp. The small classes at the end are the JSON shapes for these lists.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// 玩家属性
/// </summary>
public struct Player
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public static int ID { get { return PlayerPrefs.GetInt("ID", 0); } set { PlayerPrefs.SetInt("ID", value); } }
    /// <summary>
    /// 玩家Nickname
    /// </summary>
    public static string nickName { get { return PlayerPrefs.GetString("nickName"); } set { PlayerPrefs.SetString("nickName", value); } }
    /// <summary>
    /// 总积分
    /// </summary>
    public static int integral { get { return PlayerPrefs.GetInt("integral"); } set { PlayerPrefs.SetInt("integral", value); } }
    /// <summary>
    /// 单机积分
    /// </summary>
    public static int sigleintefral { get { return PlayerPrefs.GetInt("sigleintefral"); } set { PlayerPrefs.SetInt("sigleintefral", value); } }
    /// <summary>
    /// 道具
    /// </summary>
    public static player_prop[] props
    {
        // Keeps only items whose endtime is empty or lies strictly in the future, then saves that
        // filtered list back before returning it. Because of this write, any read of props can
        // change storage.
        get
        {
            // Applies only when the "props" key has never been written: the player then starts
            // with one item, id 107001, count 1.
            string dfv = "[{\"id\":107001,\"num\":1}]";
            player_prop[] temps = JsonMapper.ToObject<player_prop[]>(PlayerPrefs.GetString("props", dfv));
            // A null parse result returns null at once, and the stored text is not rewritten.
            if (temps == null)
                return null;
            List<player_prop> list = new List<player_prop>();
            for (int i = 0; i < temps.Length; i++)
            {
                string endtime = temps[i].endtime;
                if (!string.IsNullOrEmpty(endtime))
                {
                    long time = 0;
                    // A non-numeric end time leaves valid false, so that item is dropped as expired.
                    bool valid = long.TryParse(temps[i].endtime, out time);
                    if (valid)
                    {
                        long currentTime = System.DateTime.Now.Ticks;
                        // Both sides are whole seconds. Ticks divided by TicksPerSecond counts
                        // seconds from 0001-01-01 in local time, so endtime must use that same
                        // scale. For example, endtime "100" against a current 200 fails time >
                        // currentTime, and the item is skipped.
                        currentTime = currentTime / TimeSpan.TicksPerSecond;
                        valid = time > currentTime;
                    }
                    if (!valid)
                    {
                        continue;
                    }
                }
                list.Add(temps[i]);
            }

            // An empty result becomes null rather than an empty array, so every caller has to
            // null-check. getPropNumFromID and userPropFromID both do.
            if (list.Count > 0)
            {
                player_prop[] datas = new player_prop[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    datas.SetValue(list[i], i);
                }
                temps = datas;
            }
            else
            {
                temps = null;
            }
            // After the first write the key exists, so the 107001 default never returns, even when
            // every item has expired and null is what gets saved.
            PlayerPrefs.SetString("props", JsonMapper.ToJson(temps));
            return temps;
        }
        set
        {
            // A null value is ignored, so this setter can never clear the stored props.
            if (value == null)
                return;
            PlayerPrefs.SetString("props", JsonMapper.ToJson(value));
        }
    }

    //历史使用道具
    public static string useprops
    {
        get { return PlayerPrefs.GetString("useprops"); }
        set { PlayerPrefs.SetString("useprops", value); }
    }
    /// <summary>
    /// 推荐好友
    /// </summary>
    public static rqback_FriendList_result[] Recommendedfriends
    {
        get
        {
            return JsonMapper.ToObject<rqback_FriendList_result[]>(PlayerPrefs.GetString("Recommendedfriends"));
        }
        // A null value is stored as an empty string, the same value the getter sees when the key
        // was never set.
        set
        {
            PlayerPrefs.SetString("Recommendedfriends", value != null ? JsonMapper.ToJson(value) : string.Empty);
        }
    }
    /// <summary>
    /// Adds num over every entry with this id, so duplicate entries add up: {5,2} and {5,3} give 5
    /// for id 5. Each Player.props access below re-parses and re-saves the list, pruning it again
    /// each time.
    /// </summary>
    public static int getPropNumFromID(int vID)
    {
        int num = 0;
        if (Player.props == null)
            return num;
        for (int i = 0; i < Player.props.Length; i++)
        {
            if (Player.props[i].id == vID)
                num += Player.props[i].num;
        }
        return num;
    }
    /// <summary>
    /// Takes one from the first entry with this id, never going below 0, and returns what remains
    /// in that entry. A count of 3 returns 2. When the id is absent, or its count is already 0, it
    /// returns 0.
    /// </summary>
    public static int userPropFromID(int vID)
    {
        int num = 0;
        player_prop[] temp = Player.props;
        // If every item has expired, props is null and there is nothing to take.
        int count = temp != null ? temp.Length : 0;
        for (int i = 0; i < count; i++)
        {
            if (temp[i].id == vID)
            {
                if (temp[i].num > 0) temp[i].num--;
                num = temp[i].num;
                break;
            }
        }
        // When temp is null the props setter returns without saving, so nothing is written.
        Player.props = temp;
        // The use is recorded even when no item was found or its count was already 0.
        recordUsePorp(vID);
        return num;
    }

    /// <summary>
    /// useprops holds a JSON list of {id, num} pairs counting uses per id. With [{"id":7,"num":2}],
    /// vID 7 raises num to 3, and vID 9 appends {9,1}.
    /// </summary>
    public static void recordUsePorp(int vID)
    {
        List<Item_Prop> l_temp = new List<Item_Prop>();

        if (string.IsNullOrEmpty(useprops))
        {
            Item_Prop it = new Item_Prop() { id = vID, num = 1 };
            l_temp.Add(it);
        }
        else
        {
            l_temp = LitJson.JsonMapper.ToObject<List<Item_Prop>>(useprops);
            Item_Prop it = l_temp.Find((i) => { return i.id == vID; });
            if (it != null)
            {
                // Item_Prop is a class, so Find returns the element itself and this increment
                // changes l_temp in place before it is serialized.
                it.num++;
            }
            else
            {
                Item_Prop temp_it = new Item_Prop() { id = vID, num = 1 };
                l_temp.Add(temp_it);
            }
        }
        Player.useprops = JsonMapper.ToJson(l_temp);
    }

    /// <summary>
    /// 碎片道具
    /// </summary>
    public static player_fragment[] fragment
    {
        get { return JsonMapper.ToObject<player_fragment[]>(PlayerPrefs.GetString("fragment")); }
        set
        {
            // Unlike Recommendedfriends and freeProps, a null value here leaves the old fragments
            // stored.
            if (value == null)
                return;
            PlayerPrefs.SetString("fragment", JsonMapper.ToJson(value));
        }
    }
    /// <summary>
    /// 南瓜
    /// </summary>
    public static int pumpkin
    {
        get
        {
            // 2000 is returned only while the key is unset, and it is not saved until the setter
            // runs.
            return PlayerPrefs.GetInt("pumpkin", 2000);
        }

        set
        {
            PlayerPrefs.SetInt("pumpkin", value);
        }
    }
    /// <summary>
    /// 番茄
    /// </summary>
    public static int tomato
    {
        get
        {
            return PlayerPrefs.GetInt("tomato", 200);
        }

        set
        {
            PlayerPrefs.SetInt("tomato", value);
        }
    }


    /// <summary>
    /// 体力
    /// </summary>
    public static int energy
    {
        get
        {
            // 25 is both the default for a new player and the cap for regeneration.
            int value = PlayerPrefs.GetInt("energy", 25);
            DateTime time;
            // The timestamp was written with DateTime.Now.ToString() and is read back with
            // DateTime.TryParse. If it is missing or unparseable, the else branch starts the clock
            // now and grants no energy.
            if (DateTime.TryParse(energyRefreshTime, out time))
            {
                if (value < 25)
                {
                    TimeSpan span = DateTime.Now - time;
                    // Only whole minutes count, and the refresh time is then reset to now, so
                    // leftover seconds are dropped. Stored 20 with 7 minutes elapsed gives 27,
                    // capped to 25. 90 seconds gives 1 point and restarts the minute.
                    int minutes = (int)span.TotalMinutes;
                    // Under one minute nothing is written, so the partial minute keeps accruing
                    // from the old timestamp.
                    if (minutes > 0)
                    {
                        value += minutes;
                        value = value > 25 ? 25 : value;
                        energyRefreshTime = DateTime.Now.ToString();
                        // This setter saves only the number. The timestamp was already moved on
                        // the line above.
                        Player.energy = value;
                    }
                }
                else
                {
                    // At full stamina the refresh time keeps up with now, so idle minutes at 25
                    // are not credited once stamina drops.
                    energyRefreshTime = DateTime.Now.ToString();
                }
            }
            else
            {
                energyRefreshTime = DateTime.Now.ToString();
            }
            return value;
        }
        set
        {
            // No clamping is done here. A value above 25 is stored and returned unchanged, because
            // the getter regenerates only below 25.
            PlayerPrefs.SetInt("energy", value);
        }
    }
    /// <summary>
    /// 体力
    /// </summary>
    public static int hp
    {
        get { return PlayerPrefs.GetInt("hp", 50); }
        set { PlayerPrefs.SetInt("hp", value); }
    }
    /// <summary>
    /// 等级
    /// </summary>
    public static int level
    {
        get { return PlayerPrefs.GetInt("level", 1); }
        set
        {
            // Reports the level to Umeng analytics before saving it locally.
            Umeng.GA.SetUserLevel(value);
            PlayerPrefs.SetInt("level", value);
        }
    }
    /// <summary>
    /// 获得金币加成
    /// </summary>
    public static float pumpkinAddition { get { return PlayerPrefs.GetFloat("pumpkinAddition"); } set { PlayerPrefs.SetFloat("pumpkinAddition", value); } }
    /// <summary>
    /// 获得积分加成
    /// </summary>
    public static float integralAddition { get { return PlayerPrefs.GetFloat("integralAddition"); } set { PlayerPrefs.SetFloat("integralAddition", value); } }
    /// <summary>
    /// 距离
    /// </summary>
    public static int distance { get { return PlayerPrefs.GetInt("distance"); } set { PlayerPrefs.SetInt("distance", value); } }
    /// <summary>
    /// 单机距离
    /// </summary>
    public static int singleDistance { get { return PlayerPrefs.GetInt("singleDistance"); } set { PlayerPrefs.SetInt("singleDistance", value); } }
    /// <summary>
    /// 成就ID
    /// </summary>
    public static int achievementID { get { return PlayerPrefs.GetInt("achievementID"); } set { PlayerPrefs.SetInt("achievementID", value); } }
    /// <summary>
    /// 成就路径
    /// </summary>
    public static int achievementRouteIndex { get { return PlayerPrefs.GetInt("achievementRouteIndex"); } set { PlayerPrefs.SetInt("achievementRouteIndex", value); } }
    /// <summary>
    /// 当前关卡
    /// </summary>
    public static int currentCheckPoint { get { return PlayerPrefs.GetInt("currentCheckPoint", 1); } set { PlayerPrefs.SetInt("currentCheckPoint", value); } }
    /// <summary>
    /// 已经通过的关卡
    /// </summary>
    public static string havedCheckPoints { get { return PlayerPrefs.GetString("havedCheckPoints"); } set { PlayerPrefs.SetString("havedCheckPoints", value); } }
    /// <summary>
    /// 每日累计登陆领取剩余次数(最大2次)
    /// </summary>
    public static int freeRewardTimes
    {
        get // 0 点刷新为 2
        {
            int value = PlayerPrefs.GetInt("freeRewardTimes", 2);
            // Refilled to 2, and saved, at the first read of each day.
            string today = System.DateTime.Now.ToShortDateString();
            if (PlayerPrefs.GetString("freeRewardDay") != today)
            {
                PlayerPrefs.SetString("freeRewardDay", today);
                value = 2;
                // Goes through the setter, so the refilled value is clamped like any other write.
                // The day string comes from ToShortDateString, so it follows the current culture's
                // date format.
                Player.freeRewardTimes = value;
            }
            return value;
        }
        set
        {
            // Keeps the count between 0 and 2: -1 is stored as 0, and 5 is stored as 2.
            int temp = Mathf.Clamp(value, 0, 2);
            PlayerPrefs.SetInt("freeRewardTimes", temp);
        }
    }
    /// <summary>
    /// 体力恢复剩余时间
    /// </summary>
    public static string energyRefreshTime { get { return PlayerPrefs.GetString("energyRefreshTime"); } set { PlayerPrefs.SetString("energyRefreshTime", value); } }
    /// <summary>
    /// 装饰
    /// </summary>
    public static int decoration { get { return PlayerPrefs.GetInt("decoration", 107001); } set { PlayerPrefs.SetInt("decoration", value > 0 ? value : 107001); } }
    /// <summary>
    /// 装备
    /// </summary>
    public static int equipment { get { return PlayerPrefs.GetInt("equipment"); } set { PlayerPrefs.SetInt("equipment", value); } }
    /// <summary>
    /// 是否是新手
    /// </summary>
    public static int isNew { get { return PlayerPrefs.GetInt("isNew"); } set { PlayerPrefs.SetInt("isNew", value); } }

    /// <summary>
    /// 游戏内界面
    /// 1: 已经显示过
    /// </summary>
    public static int New_fightUI { get { return PlayerPrefs.GetInt("New_fightUI"); } set { PlayerPrefs.SetInt("New_fightUI", value); } }
    /// <summary>
    /// 复活界面
    /// </summary>
    public static int New_reliveUI { get { return PlayerPrefs.GetInt("New_reliveUI"); } set { PlayerPrefs.SetInt("New_reliveUI", value); } }
    /// <summary>
    /// 换装界面
    /// </summary>
    public static int New_dressUI { get { return PlayerPrefs.GetInt("New_dressUI"); } set { PlayerPrefs.SetInt("New_dressUI", value); } }
    /// <summary>
    /// 好友界面
    /// </summary>
    public static int New_FriendUI { get { return PlayerPrefs.GetInt("New_FriendUI"); } set { PlayerPrefs.SetInt("New_FriendUI", value); } }
    /// <summary>
    /// 掠夺界面
    /// </summary>
    public static int New_PlunderUI { get { return PlayerPrefs.GetInt("New_PlunderUI"); } set { PlayerPrefs.SetInt("New_PlunderUI", value); } }

    /// <summary>
    /// 头像URL
    /// </summary>
    public static string head_img { get { return PlayerPrefs.GetString("head_img"); } set { PlayerPrefs.SetString("head_img", value); } }
    /// <summary>
    /// 排名
    /// </summary>
    public static int rank
    {
        get
        {
            int value = PlayerPrefs.GetInt("rank", 1);
            // A stored 0 or negative rank reads as 1, but that 1 is not written back.
            return value > 0 ? value : 1;
        }
        set { PlayerPrefs.SetInt("rank", value); }
    }
    /// <summary>
    /// PK竞技总积分
    /// </summary>
    public static int contestintegral { get { return PlayerPrefs.GetInt("contestintegral"); } set { PlayerPrefs.SetInt("contestintegral", value); } }
    /// <summary>
    /// 玩游戏会消耗5点体力
    /// </summary>
    public static bool isCanPlay()
    {
        // Reading energy may first apply regeneration and save it. The -= then reads energy again
        // and stores that value minus 5. Energy 7 leaves 2 and returns true; energy 4 returns
        // false and changes nothing.
        if (Player.energy >= 5)
        {
            Player.energy -= 5;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 自动购买的道具
    /// </summary>
    public static free_prop[] freeProps
    {
        get
        {
            string json = PlayerPrefs.GetString("freeProps");
            return LitJson.JsonMapper.ToObject<free_prop[]>(json);
        }
        set
        {
            // A null value clears the list to an empty string, the same value a never-set key
            // returns.
            string json = string.Empty;
            if (value != null)
                json = LitJson.JsonMapper.ToJson(value);
            PlayerPrefs.SetString("freeProps", json);
        }
    }

    /// <summary>
    /// 自动购买的道具(同行用户)
    /// </summary>
    public static free_prop_friend[] freePropFriends
    {
        get
        {
            string json = PlayerPrefs.GetString("freePropFriends");
            return LitJson.JsonMapper.ToObject<free_prop_friend[]>(json);
        }
        set
        {
            // Same null handling as freeProps: a null value clears this key to an empty string.
            string json = string.Empty;
            if (value != null)
                json = LitJson.JsonMapper.ToJson(value);
            PlayerPrefs.SetString("freePropFriends", json);
        }
    }
}

/// <summary>
/// 玩家道具属性
/// </summary>
public class player_prop
{
    /// <summary>
    /// 道具ID
    /// </summary>
    public int id;
    /// <summary>
    /// 道具数量
    /// </summary>
    public int num;
    /// <summary>
    /// 过期时间
    /// </summary>
    public string endtime;
}

/// <summary>
/// 玩家碎片道具属性
/// </summary>
public class player_fragment
{
    /// <summary>
    /// 碎片ID
    /// </summary>
    public int id;
    /// <summary>
    /// 碎片数量
    /// </summary>
    public int num;
}

/// <summary>
/// 免费道具
/// </summary>
public class free_prop
{
    /// <summary>
    /// 道具ID
    /// </summary>
    public int id;
    /// <summary>
    /// 使用时间
    /// </summary>
    public string buyTime;
}

/// <summary>
/// 免费道具(同行用户)
/// </summary>
public class free_prop_friend
{
    /// <summary>
    /// 好友ID
    /// </summary>
    public int friend_id;
    /// <summary>
    /// 使用时间
    /// </summary>
    public string buyTime;
}
