using UnityEngine;

/// <summary>
/// 返回数据集
/// </summary>

#region 版本检测
/// <summary>
/// 版本检测
/// </summary>
public class rqback_checkVersion
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_checkVersion_result result;
}

/// <summary>
/// 数据部分
/// </summary>
public class rqback_checkVersion_result
{
    /// <summary>
    /// 是否强制更新 1.提示更新
    /// </summary>
    public int upgrade;
    /// <summary>
    /// 版本更新数据
    /// </summary>
    public rqback_checkVersion_resource[] resource;
}

/// <summary>
/// 版本更新信息
/// </summary>
public class rqback_checkVersion_resource
{
    /// <summary>
    /// 软件最新/当前版本
    /// </summary>
    public int softwareversion;
    /// <summary>
    /// 资源最新/当前版本
    /// </summary>
    public int resversion;
    /// <summary>
    /// 更新资源列表
    /// </summary>
    public string[] resdata;
}
#endregion

#region 游客模式登陆
/// <summary>
/// 游客模式登陆
/// </summary>
public class rqback_touristLogin
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_touristLogin_result result;
}

/// <summary>
/// 数据部分
/// </summary>
public class rqback_touristLogin_result
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int player_id;
    /// <summary>
    /// 玩家Token
    /// </summary>
    public string token;
    /// <summary>
    /// 玩家Uuid
    /// </summary>
    public string uuid;
}
#endregion

#region 游戏数据(复苏，皮肤，坐骑，道具，旅途)
/// <summary>
/// 获取游戏数据 v t
/// </summary>
public class rqback_getPlayerData
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_getPlayerData_result result;
}

/// <summary>
/// 数据部分
/// </summary>
public class rqback_getPlayerData_result
{
    /// <summary>
    /// 进行到那个关卡
    /// </summary>
    public int currentCheckPoint;
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int id;
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string nickName;
    /// <summary>
    /// 总积分
    /// </summary>
    public int integral;
    /// <summary>
    /// 单机积分
    /// </summary>
    public int sigleintefral;
    /// <summary>
    /// 玩家金币
    /// </summary>
    public int coin;
    /// <summary>
    /// 玩家钻石
    /// </summary>
    public int diamond;
    /// <summary>
    /// 玩家能量
    /// </summary>
    public int energy;
    /// <summary>
    /// 已经开启的关卡
    /// </summary>
    public string havedCheckPoints;
    /// <summary>
    /// 玩家体力
    /// </summary>
    public int hp;
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int level;
    /// <summary>
    /// 获得金币加成
    /// </summary>
    public double coinAddition;
    /// <summary>
    /// 获得积分加成
    /// </summary>
    public double integralAddition;
    /// <summary>
    /// 玩家距离
    /// </summary>
    public int distance;
    /// <summary>
    /// 玩家单机距离
    /// </summary>
    public int singleDistance;
    /// <summary>
    /// 头像URL
    /// </summary>
    public string head_img;
    /// <summary>
    /// 当前装饰
    /// </summary>
    public int decoration;
    /// <summary>
    /// 当前装备
    /// </summary>
    public int equipment;
    /// <summary>
    /// 是否已经完成了新手引导(0. 是否，1.失败(跳出) 2,复制一条存档 3,成功并保存)
    /// </summary>
    public int isNew;
    /// <summary>
    /// 历史使用道具
    /// </summary>
    public string useprops;
    /// <summary>
    /// 当前拥有道具
    /// </summary>
    public player_prop[] props;
    /// <summary>
    /// 当前拥有碎片
    /// </summary>
    public player_fragment[] fragment;
    /// <summary>
    /// 玩家排名
    /// </summary>
    public int rank;
    /// <summary>
    /// 玩家（PK，活动）总积分
    /// </summary>
    public int contestintegral;
}
#endregion

#region 商品数据
/// <summary>
/// 商品数据
/// </summary>
public class rqback_goodsData
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_goodsData_result[] result;
}

/// <summary>
/// 数据部分
/// </summary>
public class rqback_goodsData_result
{
    /// <summary>
    /// 商品ID
    /// </summary>
    public int goods_id;
    /// <summary>
    /// 商品数量
    /// </summary>
    public int goods_num;
    /// <summary>
    /// 商品价格
    /// </summary>
    public rqback_goods_price price;
    /// <summary>
    /// 商品价格反序列化
    /// </summary>
    public string goods_price
    {
        // No empty check here, unlike the table setters; any \" escapes are also not undone before
        // parsing.
        set
        {
            price = LitJson.JsonMapper.ToObject<rqback_goods_price>(value);
        }
    }
}

/// <summary>
/// 商品价格
/// </summary>
public class rqback_goods_price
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
    /// 人民币
    /// </summary>
    public int rmb;
}
#endregion

#region 签到数据
/// <summary>
/// 签到数据
/// </summary>
public class rqback_Signin
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_Signin_result result;
}

/// <summary>
/// 数据部分
/// </summary>
public class rqback_Signin_result
{
    /// <summary>
    /// 签到奖励
    /// </summary>
    public Award[] awards;
    /// <summary>
    /// 签到详情
    /// </summary>
    public rqback_Signin_result_day signin;
}

/// <summary>
/// 玩家签到详情
/// day天为0，未签到，1，签到 Month表示月份
/// </summary>
public class rqback_Signin_result_day
{
    /// <summary>
    /// Day1..Day28 are 0 for not signed in and 1 for signed in; only 28 day fields exist.
    /// </summary>
    public int Day1;
    public int Day2;
    public int Day3;
    public int Day4;
    public int Day5;
    public int Day6;
    public int Day7;
    public int Day8;
    public int Day9;
    public int Day10;
    public int Day11;
    public int Day12;
    public int Day13;
    public int Day14;
    public int Day15;
    public int Day16;
    public int Day17;
    public int Day18;
    public int Day19;
    public int Day20;
    public int Day21;
    public int Day22;
    public int Day23;
    public int Day24;
    public int Day25;
    public int Day26;
    public int Day27;
    public int Day28;
    public int SumDay;
    public int Month;
}

/// <summary>
/// 奖励
/// </summary>
public class Award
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
}
#endregion

#region 排行数据
/// <summary>
/// 排行数据
/// </summary>
public class rqback_Rank
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_Rank_result result;
}

/// <summary>
/// 数据部分
/// </summary>
public class rqback_Rank_result
{
    /// <summary>
    /// 玩家自己当前排名
    /// </summary>
    public int currentRank;
    /// <summary>
    /// 返回前20名数据
    /// </summary>
    public rqback_Rank_result_list[] list;
}

/// <summary>
/// 玩家信息
/// </summary>
public class rqback_Rank_result_list
{
    /// <summary>
    /// 玩家Id
    /// </summary>
    public int id;
    /// <summary>
    /// 总积分
    /// </summary>
    public int integral;
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int level;
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string nickName;
    /// <summary>
    /// 玩家排名
    /// </summary>
    public int rank;
    /// <summary>
    /// 单机积分
    /// </summary>
    public int sigleintefral;
    /// <summary>
    /// 玩家头像
    /// </summary>
    public string head_img;
}
#endregion

#region 好友数据
/// <summary>
/// rq 好友列表
/// </summary>
public class rqback_FriendList
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_FriendList_result[] result;
}

/// <summary>
/// 好友数据部分
/// </summary>
public class rqback_FriendList_result
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int firend_id;
    /// <summary>
    /// 好友来源
    /// </summary>
    public string firend_from;
    /// <summary>
    /// 玩家id
    /// </summary>
    public int id;
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string nickName;
    /// <summary>
    /// 玩家积分
    /// </summary>
    public int integral;
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int level;
    /// <summary>
    /// 玩家距离
    /// </summary>
    public int distance;
    /// <summary>
    /// 玩家单机距离
    /// </summary>
    public int singleDistance;
    /// <summary>
    /// 玩家单机积分
    /// </summary>
    public int sigleintefral;
    /// <summary>
    /// 玩家头像
    /// </summary>
    public string head_img;
}
#endregion

#region 确认好友

/// <summary>
/// 确认好友
/// </summary>
public class rqback_sureAddFriend
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_sureAddFriend_result[] result;
}


/// <summary>
/// 确认好友 数据部分
/// </summary>
public class rqback_sureAddFriend_result
{
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int firend_id;
    /// <summary>
    /// 好友来源
    /// </summary>
    public string firend_from;
    /// <summary>
    /// 玩家id
    /// </summary>
    public int id;
    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string nickName;
    /// <summary>
    /// 玩家积分
    /// </summary>
    public int integral;
    /// <summary>
    /// 玩家单机积分
    /// </summary>
    public int sigleintefral;
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int level;
    /// <summary>
    /// 玩家距离
    /// </summary>
    public int distance;
    /// <summary>
    /// 玩家单机距离
    /// </summary>
    public int singleDistance;
    /// <summary>
    /// 玩家头像
    /// </summary>
    public string head_img;
}
#endregion

#region 删除好友
/// <summary>
/// 删除好友
/// </summary>
public class rqback_deleteFriend
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_deleteFriend_result result;
}

/// <summary>
/// 删除好友 数据部分
/// </summary>
public class rqback_deleteFriend_result
{

}
#endregion

#region 同行掠夺
/// <summary>
/// 开始同行掠夺
/// </summary>
public class rqback_openPlunderRevenge
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_openPlunderRevenge_result[] result;
}

/// <summary>
/// 开始同行掠夺 数据部分
/// </summary>
public class rqback_openPlunderRevenge_result
{

}

/// <summary>
/// 获取同行掠夺结果
/// </summary>
public class rqback_getPlunderRevengeResult
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_getPlunderRevengeResult_result result;
}

/// <summary>
/// 获取同行掠夺结果
/// </summary>
public class rqback_getPlunderRevengeResult_result
{
    /// <summary>
    /// 掠夺到的碎片
    /// </summary>
    public rqback_getPlunderRevengeResult_result_goods[] goods;
}

/// <summary>
/// A looted fragment id and count.
/// </summary>
public class rqback_getPlunderRevengeResult_result_goods
{
    /// <summary>
    /// 碎片ID
    /// </summary>
    public int goods_id;
    /// <summary>
    /// 碎片数量
    /// </summary>
    public int goods_num;
}
#endregion

#region 玩家竞技(PK)
/// <summary>
/// 玩家竞技
/// </summary>
public class rqback_challenge
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_challenge_result[] result;
}

/// <summary>
/// 玩家竞技
/// </summary>
public class rqback_challenge_result
{

}

#region 回应竞技
/// <summary>
/// 回应竞技
/// </summary>
public class rqback_acceptChallenge
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_acceptChallenge_result result;
}

/// <summary>
/// 回应竞技结果
/// </summary>
public class rqback_acceptChallenge_result
{
    /// <summary>
    /// 挑战者ID
    /// </summary>
    public int playerid;
    /// <summary>
    /// 挑战者昵称
    /// </summary>
    public string playername;
    /// <summary>
    /// 挑战者积分
    /// </summary>
    public int challenge_integral;
    /// <summary>
    /// 被挑战者ID
    /// </summary>
    public int revenge_playerid;
    /// <summary>
    /// 被挑战者昵称
    /// </summary>
    public string revenge_playername;
    /// <summary>
    /// 被挑战者积分
    /// </summary>
    public int revenge_integral;
    /// <summary>
    /// 胜率(0.平局，1.玩家胜利，2玩家失败 3秒退)
    /// </summary>
    public int winner;
    /// <summary>
    /// 回应竞技获得奖励
    /// </summary>
    public int reward;
}
#endregion
#endregion

#region 好友道具援助

/// <summary>
/// 赠送好友道具
/// </summary>
public class rqback_give
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_give_result[] result;
}

/// <summary>
/// 赠送好友道具 结果
/// </summary>
public class rqback_give_result
{

}

/// <summary>
/// 请求好友赠送道具
/// </summary>
public class rqback_seekHelp
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_seekHelp_result[] result;
}

/// <summary>
/// 请求好友赠送道具 结果
/// </summary>
public class rqback_seekHelp_result
{

}

/// <summary>
/// 接受赠送
/// </summary>
public class rqback_thanks
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_thanks_result result;
}


/// <summary>
/// 接受赠送 结果
/// </summary>
public class rqback_thanks_result
{

}
#endregion

#region 跑马灯
/// <summary>
/// 跑马灯
/// </summary>
public class rqback_marquee
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public string[] result;
}
#endregion

#region 客户端心跳
/// <summary>
/// 客户端心跳
/// </summary>
public class rqback_heartbeat
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_heartbeat_result result;
}

/// <summary>
/// 返回数据
/// </summary>
public class rqback_heartbeat_result
{
    /// <summary>
    /// 命令行
    /// </summary>
    public rqback_heartbeat_result_Command[] commandlist;
}


/// <summary>
/// 命令
/// </summary>
public class rqback_heartbeat_result_Command
{
    /// <summary>
    /// 命令类型
    /// </summary>
    public int command;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_heartbeat_result_Command_body body;
    /// <summary>
    /// 过期时间
    /// </summary>
    public int expire;
    /// <summary>
    /// 创建时间
    /// </summary>
    public int create_at;
}

/// <summary>
/// 命令数据
/// </summary>
public class rqback_heartbeat_result_Command_body
{
    /// <summary>
    /// 邮件数量
    /// </summary>
    public int unread;
    /// <summary>
    /// 活动是否开始
    /// </summary>
    public bool started;
}
#endregion

#region [消息邮件]
/// <summary>
/// 消息邮件
/// </summary>
public class rqback_maillist
{
    /// <summary>
    /// 状态
    /// </summary>
    public int status;
    /// <summary>
    /// 错误信息
    /// </summary>
    public int errno;
    /// <summary>
    /// 数据
    /// </summary>
    public rqback_maillist_result[] result;
}

/// <summary>
/// 消息邮件 数据部分
/// </summary>
public class rqback_maillist_result
{
    /// <summary>
    /// 邮件id
    /// </summary>
    public int mail_id;
    /// <summary>
    /// 邮件类型 (1，系统信件 2，推送信件)
    /// </summary>
    public int mail_category;
    /// <summary>
    /// 邮件标题
    /// </summary>
    public string mail_title;
    /// <summary>
    /// 邮件内容
    /// </summary>
    public string mail_content;
    /// <summary>
    /// 邮件来源
    /// </summary>
    public int mail_from;
    /// <summary>
    /// 发送给谁
    /// </summary>
    public string mail_to;
    /// <summary>
    /// 邮件创建时间
    /// </summary>
    public int mail_create_at;
    /// <summary>
    /// 邮件附件 
    /// </summary>
    public string mail_attachment;
    /// <summary>
    /// 是否已读 (未读 已读)
    /// </summary>
    public int mail_status_first;
    /// <summary>
    /// 领取状态
    /// </summary>
    public int mail_status_second;
}

/// <summary>
/// 消息邮件  附件 
/// </summary>
public class rqback_maillist_result_attachment
{
    /// <summary>
    /// 奖励ID
    /// </summary>
    public int reward_id;

    /// <summary>
    /// Goods included in the attachment; see the goods_id codes on
    /// rqback_maillist_result_attachment_goods.
    /// </summary>
    public rqback_maillist_result_attachment_goods[] goods;
}

/// <summary>
/// A goods_id of 1 means pumpkins, 2 tomatoes and 101 fragments, per the field note.
/// </summary>
public class rqback_maillist_result_attachment_goods
{
    /// <summary>
    /// 1,南瓜 2,番茄 101,碎片
    /// </summary>
    public int goods_id;
    /// <summary>
    /// 获得数量
    /// </summary>
    public int goods_num;
}
#endregion
