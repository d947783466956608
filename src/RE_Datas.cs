using UnityEngine;

/// <summary>
/// 策划数据统一类
/// </summary>

#region 道具
/// <summary>
/// 道具
/// </summary>
public class Prop
{
    /// <summary>
    /// 道具ID
    /// </summary>
    public int item_id;
    /// <summary>
    /// icon路径
    /// </summary>
    public string item_icon;
    /// <summary>
    /// 道具名称
    /// </summary>
    public string name;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 道具类型(景，头，行为，持久，激活)
    /// </summary>
    public PropType Type;
    /// <summary>
    /// 购买信息
    /// </summary>
    public propCost Buy;
    /// <summary>
    /// 是否可删除
    /// </summary>
    public int is_del;
    /// <summary>
    /// 最大持有数
    /// </summary>
    public int max_num;
    /// <summary>
    /// 属性值
    /// </summary>
    public propAttribute Propertyvalue;
    /// <summary>
    /// VIP等级
    /// </summary>
    public int level;
    /// <summary>
    /// 是否可赠送
    /// </summary>
    public int is_handsel;
    /// <summary>
    /// 预制件名称(可直接实例化)
    /// </summary>
    public string objname;
    /// <summary>
    /// 是否可在商店购买
    /// </summary>
    public int is_shop;
    /// <summary>
    /// 编码
    /// </summary>
    public int YJCode;
    /// <summary>
    /// The table stores this field as escaped JSON text; the setter unescapes \" and fills Type. It
    /// has no getter, and an empty value leaves Type as it was.
    /// </summary>
    public string type
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            // Only the \" escape is undone; other escape sequences pass through to JsonMapper
            // unchanged.
            value = value.Replace("\\\"", "\"");
            Type = LitJson.JsonMapper.ToObject<PropType>(value);
        }
    }
    /// <summary>
    /// Fills Buy from an escaped JSON string, in the same way as type.
    /// </summary>
    public string buy
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Buy = LitJson.JsonMapper.ToObject<propCost>(value);
        }
    }
    /// <summary>
    /// Fills Propertyvalue from an escaped JSON string, in the same way as type.
    /// </summary>
    public string property
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Propertyvalue = LitJson.JsonMapper.ToObject<propAttribute>(value);
        }
    }
}

/// <summary>
/// 购买
/// </summary>
public class propCost
{
    /// <summary>
    /// 需要南瓜
    /// </summary>
    public int pumpkin;
    /// <summary>
    /// 需要番茄
    /// </summary>
    public int tomato;
    /// <summary>
    /// 需要人民币
    /// </summary>
    public int rmb;
}

/// <summary>
/// VIP特权
/// </summary>
public class vipAttribute
{
    /// <summary>
    /// 持续天数
    /// </summary>
    public int Day;
    /// <summary>
    /// 获得南瓜
    /// </summary>
    public int pumpkin;
    /// <summary>
    /// 获得番茄
    /// </summary>
    public int tomato;
}

/// <summary>
/// 特殊道具属性 (碎片类除外)
/// </summary>
public class attribute
{
    /// <summary>
    /// 持续总时间
    /// </summary>
    public int hp;
    /// <summary>
    /// 体力获得增加倍率
    /// </summary>
    public double hp_add;
    /// <summary>
    /// 手册开启
    /// </summary>
    public int manual;
    /// <summary>
    /// 南瓜获得
    /// </summary>
    public int pumpkin;
    /// <summary>
    /// 南瓜获得增加倍率
    /// </summary>
    public double pumpkin_add_add;
    /// <summary>
    /// 积分
    /// </summary>
    public int score;
    /// <summary>
    /// 积分增加倍率
    /// </summary>
    public double score_add;
}

/// <summary>
/// 合成属性
/// </summary>
public class syntheticAttribute
{
    /// <summary>
    /// 碎片ID
    /// </summary>
    public int fragment_id;
    /// <summary>
    /// 碎片数量
    /// </summary>
    public int fragment_num;
}
#endregion

#region 
/// <summary>
/// 底图关卡
/// </summary>
public struct CheckPoint
{
    /// <summary>
    /// 关卡ID
    /// </summary>
    public int map_id;
    /// <summary>
    /// 关卡名称
    /// </summary>
    public string name;
    /// <summary>
    /// 关卡Icon
    /// </summary>
    public string map_icon;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 需要体力
    /// </summary>
    public int join_need;
    /// <summary>
    /// 开始时间
    /// </summary>
    public string s_time;
    /// <summary>
    /// 结束时间
    /// </summary>
    public string e_time;
    /// <summary>
    /// 解锁条件
    /// </summary>
    public CheckPoint_Unclock Unlock_need;
    /// <summary>
    /// CheckPoint is a struct, so this setter changes only the copy it is called on; set it on the
    /// stored instance.
    /// </summary>
    public string unlock_need
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Unlock_need = LitJson.JsonMapper.ToObject<CheckPoint_Unclock>(value);
        }
    }
}
#endregion

#region 奖励
public class Reward
{
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int reward_id;
    /// <summary>
    /// 描述
    /// </summary>
    public string des;
    /// <summary>
    /// 固定奖励
    /// </summary>
    public Fixed Fix;
    /// <summary>
    /// 随机奖励生成方式 (1.独立赋值 2.随机  3,增/删)
    /// </summary>
    public int random_type;
    /// <summary>
    /// 概率
    /// </summary>
    public int probability;
    /// <summary>
    /// Fills Fix from an escaped JSON string; an empty value leaves Fix null.
    /// </summary>
    public string fix
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Fix = LitJson.JsonMapper.ToObject<Fixed>(value);
        }
    }
}

public class Fixed
{
    /// <summary>
    /// 南瓜
    /// </summary>
    public int pumpkin;
    /// <summary>
    /// 番茄
    /// </summary>
    public int tomato;
    /// <summary>
    /// 道具
    /// </summary>
    public Item_Prop[] prop;
}
#endregion

#region 任务
/// <summary>
/// This type's name is the same as System.Threading.Tasks.Task, so files that import that namespace
/// must qualify the name.
/// </summary>
public struct Task
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int task_id;
    /// <summary>
    /// 图标
    /// </summary>
    public string task_icon;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 任务类型(1.主，2.支，3.日常)
    /// </summary>
    public int type;
    /// <summary>
    /// 是否限定每天只能完成一次
    /// </summary>
    public int loop;
    /// <summary>
    /// 限定开始时间
    /// </summary>
    public string s_day_time;
    /// <summary>
    /// 限定结束时间
    /// </summary>
    public string e_day_time;
    /// <summary>
    /// 开始时间
    /// </summary>
    public string stime;
    /// <summary>
    /// 结束时间
    /// </summary>
    public string etime;
    /// <summary>
    /// 接受任务条件
    /// </summary>
    public Accept_conditions Accept_Conditions;
    /// <summary>
    /// 任务完成条件
    /// </summary>
    public Complete_conditions Complete_Conditions;
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int reward_id;
    /// <summary>
    /// Task is a struct, so these setters work only on the instance being deserialized or stored.
    /// </summary>
    public string accept_conditions
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Accept_Conditions = LitJson.JsonMapper.ToObject<Accept_conditions>(value);
        }
    }
    /// <summary>
    /// Fills Complete_Conditions from an escaped JSON string, in the same way as accept_conditions.
    /// </summary>
    public string complete_conditions
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Complete_Conditions = LitJson.JsonMapper.ToObject<Complete_conditions>(value);
        }
    }
}
#endregion

#region 碎片
public class Fragment
{
    /// <summary>
    /// 碎片Id
    /// </summary>
    public int id;
    /// <summary>
    /// 道具Id
    /// </summary>
    public int item_id;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 图标
    /// </summary>
    public string fragment_icon;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 碎片数量上限
    /// </summary>
    public int fragment_num;
    /// <summary>
    /// 产出数据
    /// </summary>
    public FragmentOutPut Output;
    /// <summary>
    /// 拥有碎片最大数
    /// </summary>
    public int hold_max_num;
    /// <summary>
    /// 掠夺数据
    /// </summary>
    public FragmentLoot Loot;
    /// <summary>
    /// 复仇掠夺数据
    /// </summary>
    public FragmentLoot Revenge;
    /// <summary>
    /// 被掠夺保护时间
    /// </summary>
    public int protection_time;
    /// <summary>
    /// 产出速率 分钟
    /// </summary>
    public string rate;
    /// <summary>
    /// Output, Loot and Revenge are parsed from escaped JSON strings; an empty value leaves them
    /// null.
    /// </summary>
    public string output
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Output = LitJson.JsonMapper.ToObject<FragmentOutPut>(value);
        }
    }
    public string loot
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Loot = LitJson.JsonMapper.ToObject<FragmentLoot>(value);
        }
    }
    /// <summary>
    /// Revenge uses the same FragmentLoot shape as Loot.
    /// </summary>
    public string revenge
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Revenge = LitJson.JsonMapper.ToObject<FragmentLoot>(value);
        }
    }
}

public class FragmentLoot
{
    /// <summary>
    /// 掠夺范围
    /// </summary>
    public int distance;
    /// <summary>
    /// 掠夺个数
    /// </summary>
    public int fall_num;
    /// <summary>
    /// 掠夺上限
    /// </summary>
    public int fall_max_num;
}

public class FragmentOutPut
{
    /// <summary>
    /// 产出时间
    /// </summary>
    public int output_time;
    /// <summary>
    /// 产出数量
    /// </summary>
    public int output_num;
}


#endregion

#region 签到奖励
public class SigninData
{
    /// <summary>
    /// 签到Id
    /// </summary>
    public int id;
    /// <summary>
    /// 签到类型 1.每日签 2.周签 3.月签
    /// </summary>
    public int type;
    /// <summary>
    /// 签 
    /// </summary>
    public int day;
    /// <summary>
    /// 奖励Id
    /// </summary>
    public int reward_id;
    /// <summary>
    /// 补签消耗元宝数量
    /// </summary>
    public int replenish_sign;
}
#endregion

#region 活动
/// <summary>
/// 活动
/// </summary>
public struct Activity
{
    /// <summary>
    /// 活动id
    /// </summary>
    public int activity_id;
    /// <summary>
    /// 活动Icon
    /// </summary>
    public string activity_icon;
    /// <summary>
    /// 活动名称
    /// </summary>
    public string name;
    /// <summary>
    /// 活动描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 类型
    /// </summary>
    public int type;
    /// <summary>
    /// 参与种类
    /// </summary>
    public ActivityCompetion Competition_type;
    /// <summary>
    /// 参与活动需要消耗道具
    /// </summary>
    public Item_Prop Join_need;
    /// <summary>
    /// 开始时间
    /// </summary>
    public string stime;
    /// <summary>
    /// 结束时间
    /// </summary>
    public string etime;
    /// <summary>
    /// 奖励
    /// </summary>
    public int reward_id;

    /// <summary>
    /// Activity is a struct; unescapes \" and parses, and an empty value keeps the default.
    /// </summary>
    public string competition_type
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Competition_type = LitJson.JsonMapper.ToObject<ActivityCompetion>(value);
        }
    }
    /// <summary>
    /// Join_need names one item and its count, using the Item_Prop shape.
    /// </summary>
    public string join_need
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Join_need = LitJson.JsonMapper.ToObject<Item_Prop>(value);
        }
    }
}
#endregion

#region 成就
public struct Achievement
{
    /// <summary>
    /// 成就ID
    /// </summary>
    public int achievement_id;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 完成条件
    /// </summary>
    public CompleteCondition completeCondition;
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int reward_id;
    /// <summary>
    /// 完成位置
    /// </summary>
    public Achievement_Position Position;
    /// <summary>
    /// Achievement is a struct, so completeCondition only changes on the instance being set.
    /// </summary>
    public string complete_conditions
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            completeCondition = LitJson.JsonMapper.ToObject<CompleteCondition>(value);
        }
    }
    public string position
    {
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            value = value.Replace("\\\"", "\"");
            Position = LitJson.JsonMapper.ToObject<Achievement_Position>(value);
        }
    }
    /// <summary>
    /// 已经完成的成就
    /// </summary>
    public bool IsCompleted
    {
        // Every condition must hold; the first failed threshold returns false. With no condition
        // set, all thresholds are compared against their defaults.
        get
        {
            // Level, distance and integral are read from preferences on every call.
            if (Player.level < completeCondition.level)
                return false;
            if (Player.distance < completeCondition.total_distance)
                return false;
            if (Player.integral < completeCondition.total_score)
                return false;
            Achievement_Prop[] requiredProps = completeCondition.prop;
            if (requiredProps != null)
            {
                for (int i = 0; i < requiredProps.Length; i++)
                {
                    Achievement_Prop prop = requiredProps[i];
                    // use == 1 counts past uses through DataManager; any other value counts items
                    // held now, after expired ones are pruned.
                    int count = prop.use == 1 ? DataManager.instance.getusePropNumById(prop.id) : Player.getPropNumFromID(prop.id);
                    // A required num of zero or less is always met.
                    if (count < prop.num)
                        return false;
                }
            }
            return true;
        }
    }
}

public class Achievement_Prop
{
    /// <summary>
    /// 道具ID
    /// </summary>
    public int id;
    /// <summary>
    /// 数量
    /// </summary>
    public int num;
    /// <summary>
    /// 是否使用的道具
    /// </summary>
    public int use;
}
#endregion

#region 其他

/// <summary>
/// 道具结构
/// </summary>
public class Item_Prop
{
    /// <summary>
    /// 道具ID
    /// </summary>
    public int id;
    /// <summary>
    /// 道具数量
    /// </summary>
    public int num;
}


#endregion
