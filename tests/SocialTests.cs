using System.Linq;
using UnityEngine;
using GameServer;
using Xunit;

/// <summary>Friends, mail, ranks and battle results, with two players on the shared server stand-in.</summary>
public class SocialTests
{
    /// <summary>One device: its id, save folder and player id once it has logged in.</summary>
    class Dev
    {
        public string Name, Dir;
        public int Id;
        public Dev(string name) { Name = name; }
    }

    /// <summary>The next start of the device, logged in as a tourist, on the main screen.</summary>
    static Game Enter(Dev d)
    {
        Game game = new Game(d.Name, true, d.Dir);
        d.Dir = game.SaveDir;
        game.ToMainScreen();
        d.Id = Player.ID;
        return game;
    }

    /// <summary>b asks a for friendship by id, a accepts in the mail; both then start on the main screen.</summary>
    static void Befriend(Dev a, Dev b)
    {
        using (Enter(a)) { }
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendUI.OnAddBtnClick");
            g.Do("set input " + a.Id);
            Assert.Contains("等待玩家回复", g.Do("press AddFriendUI.YesBtnClick"));
        }
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("希望和你一起游戏", g.Do("click MailItem"));
            g.Do("click Btn_FriendAgree");
            g.Do("press MailUI.ClickEvent_Back");
            g.Do("wait 6");
        }
    }

    /// <summary>The run's loading has started for this kind of battle; its end is played by handing over its score and distance.</summary>
    static void RunEnds(Game g, battleEnum kind, int integral, int distance, CallBackWithParams<bool> result = null)
    {
        Assert.Equal(("LightMap", kind), (Application.loadedLevelName, GameController.Instance.curBattleEnum));
        GameController.Instance.curIntegral = integral;
        GameController.Instance.curDistance = distance;
        GameController.Instance.OnBattleOver(result);
        g.Do("wait 1");
    }

    [Fact]
    public void FriendsAddByIdListGiveAskForHelpAndDelete()
    {
        Dev a = new Dev("social-friends-a"), b = new Dev("social-friends-b");
        Befriend(a, b);
        Assert.Contains(b.Id, Util.GetFriendData().Select(f => f.id));
        using (Game g = Enter(b))
        {
            // the list comes from the server at login and is cached
            Assert.Contains("ID:" + a.Id, g.Do("press MainUI.friendsbt_click"));
            Assert.Equal(new[] { a.Id, b.Id }, Util.GetFriendData().Select(f => f.id).OrderBy(i => i));
            // give: the shop in give mode, paid with tomatoes (挑战券 costs 10), sent as a mail
            g.Do("press FriendItem#0.OnAddBtnClick");
            Assert.Contains("赠送 | 挑战券", g.Do("press FriendOperation.OPGive"));
            Assert.Contains("赠送成功!", g.Do("press PropItem.OnBtnClick"));
            Assert.Equal(190, Player.tomato);
            // ask for help: the shop in help mode, free
            g.Do("press ShopUI.shopbackbt_click");
            g.Do("press FriendItem#0.OnAddBtnClick");
            Assert.Contains("求助 | 挑战券", g.Do("press FriendOperation.OPHelp"));
            Assert.Contains("求助信息已发送!", g.Do("press PropItem.OnBtnClick"));
            Assert.Equal(190, Player.tomato);
            Assert.Equal(new[] { 6, 5, 4 }, Game.Server.MailsTo(a.Id).Select(m => m.mail_category));
            // delete
            g.Do("press ShopUI.shopbackbt_click");
            Assert.Contains("删除成功！", g.Do("press FriendItem#0.OnDeleteBtnClick"));
            Assert.DoesNotContain("ID:" + a.Id, g.Screen);
            Assert.Equal(new[] { b.Id }, Util.GetFriendData().Select(f => f.id));
        }
        using (Game g = Enter(a))
        {
            Assert.Equal(new[] { a.Id }, Util.GetFriendData().Select(f => f.id));
        }
    }

    [Fact]
    public void MailBadgeReadDeleteGiftsHelpAndFriendRequests()
    {
        Dev a = new Dev("social-mail-a"), b = new Dev("social-mail-b"), c = new Dev("social-mail-c");
        Befriend(a, b);
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendItem#0.OnAddBtnClick");
            g.Do("press FriendOperation.OPGive");
            g.Do("press PropItem.OnBtnClick");
            g.Do("press ShopUI.shopbackbt_click");
            g.Do("press FriendItem#0.OnAddBtnClick");
            g.Do("press FriendOperation.OPHelp");
            g.Do("press PropItem#0.OnBtnClick");
            g.Do("press PropItem#1.OnBtnClick");
        }
        using (Game g = Enter(c))
        {
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendUI.OnAddBtnClick");
            g.Do("set input " + a.Id);
            g.Do("press AddFriendUI.YesBtnClick");
        }
        Game.Server.SendMail(a.Id, 1, "新年礼包", "{\"reward_id\":501}");
        int notice = Game.Server.SendMail(a.Id, 0, "维护公告 [@+]http://example.com/[@-]", "{}");
        using (Game g = Enter(a))
        {
            // the badge counts the unread mails when the main screen comes back
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendUI.OnBackBtnClick");
            Assert.Equal("6", MainUI.Instance.emailbt.GetComponentInChildren<UILabel>().text);
            Assert.Contains("赠送 | 发件人：ID:" + b.Id, g.Do("press MainUI.emailbt_click"));
            // a friend's gift: receive, then thank; closing reports the state
            Assert.Contains("赠送了你一件礼物", g.Do("click MailItem#0"));
            g.Do("click Btn_Receive");
            g.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Equal(1, Player.getPropNumFromID(192001));
            Assert.Contains("答谢成功!", g.Do("click Btn_Thank"));
            g.Do("click yesBt");
            g.Do("click Btn_Close");
            Store.Mail gift = Game.Server.MailsTo(a.Id).Single(m => m.mail_category == 5);
            Assert.Equal((1, 11), (gift.mail_status_first, gift.mail_status_second));
            // help requests: agree pays the prop and gives it to the friend; ignore stays here
            g.Do("click MailItem#1");
            Assert.Contains("赠送成功!", g.Do("click Btn_HelpAgree"));
            Assert.Contains("已赠送", g.Do("click yesBt"));
            Assert.Equal(190, Player.tomato);
            Assert.Equal("{\"reward_id\":0,\"goods\":[{\"goods_id\":192001,\"goods_num\":1}]}", Game.Server.MailsTo(b.Id).Last().mail_attachment);
            g.Do("click MailItem#2");
            Assert.Contains("已忽略", g.Do("click Btn_HelpIgnore"));
            // a gift's attachment
            Assert.Contains("新年礼包", g.Do("click MailItem#4"));
            g.Do("click Btn_Gift");
            g.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Equal((2500, 200), (Player.pumpkin, Player.tomato));
            Assert.Contains("已领取", g.Screen);
            // the notice: delete
            Assert.Contains("http://example.com/", g.Do("click MailItem#5"));
            g.Do("click Btn_ItemDelete#5");
            Assert.Equal(2, Game.Server.MailsTo(a.Id).Single(m => m.mail_id == notice).mail_status_first);
            Assert.DoesNotContain("普通", g.Screen);
            // a friend request ignored
            Assert.Contains("好友ID:" + c.Id, g.Do("click MailItem#3"));
            g.Do("click Btn_FriendIgnore");
            Assert.Equal(4, MailDataClass.Instance.mMailInfoDic.Count);
            Assert.Equal(new[] { a.Id, b.Id }, Util.GetFriendData().Select(f => f.id).OrderBy(i => i));
            Assert.Equal(2, Game.Server.MailsTo(a.Id).Last(m => m.mail_category == 6).mail_status_first);
        }
    }

    [Fact]
    public void RanksTotalWeeklyAndContestWithTheRunButtonWhileTheContestIsOn()
    {
        Dev a = new Dev("social-rank-a"), b = new Dev("social-rank-b");
        using (Game g = Enter(a))
        {
            Player.integral = 900000;
            Player.sigleintefral = 5000;
            g.Do("resume");
        }
        using (Game g = Enter(b))
        {
            Player.integral = 800000;
            Player.sigleintefral = 9000;
            g.Do("resume");
            // total by integral, weekly by best single score, each with the player's own place
            Assert.Contains("ID:" + a.Id + " | 1 | 900000 | 5000 | 我 | 1 | 800000 | 9000", g.Do("press MainUI.rankbt_click"));
            RankUI ranks = g.Find<RankUI>();
            Assert.Contains("[RankUI] | 我 | 1 | 800000 | 9000 | ID:" + a.Id, g.Do("press RankUI.ClickEvent_RankWeek"));
            Assert.Equal("lv_ico_1", ranks.mine.Sprite_RankIcon.spriteName);
            g.Do("press RankUI.ClickEvent_RankTotal");
            Assert.Equal("lv_ico_2", ranks.mine.Sprite_RankIcon.spriteName);
            g.Do("press RankUI.ClickEvent_RankActive");
            Assert.False(ranks.runBtn.activeSelf);
            try
            {
                // the contest starts: the heartbeat tells, the activity tab offers a run, its score is added
                Game.Server.StartContest(true);
                g.Do("wait 6");
                g.Do("press RankUI.ClickEvent_RankTotal");
                g.Do("press RankUI.ClickEvent_RankActive");
                Assert.True(ranks.runBtn.activeSelf);
                g.Do("press RankUI.RunBtnClick");
                RunEnds(g, battleEnum.Contest, 70000, 0);
                Assert.Equal(70000, Player.contestintegral);
            }
            finally
            {
                Game.Server.StartContest(false);
            }
        }
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.rankbt_click");
            Assert.Contains("[RankUI] | 我 | 1 | 70000 | 9000", g.Do("press RankUI.ClickEvent_RankActive"));
            Assert.False(g.Find<RankUI>().runBtn.activeSelf);
        }
    }

    /// <summary>a and b become friends, both make fragments for three hours (3 of each), and b challenges a: 500 points over 300 m.</summary>
    static void Challenge(Dev a, Dev b)
    {
        Befriend(a, b);
        Game.Server.MoveClock(3 * 3600);
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendItem#0.OnAddBtnClick");
            g.Do("press FriendOperation.OPDekaron");
            RunEnds(g, battleEnum.Dekaron, 500, 300);
        }
    }

    [Fact]
    public void BattleResultsOfChallengePlunderAndRevengeGoToTheServerAndTheMail()
    {
        Dev a = new Dev("social-battle-a"), b = new Dev("social-battle-b");
        Challenge(a, b);
        // the score goes to the friend as a challenge mail
        Assert.Contains("\"challenge_integral\":500", Game.Server.MailsTo(a.Id).Last(m => m.mail_category == 2).mail_content);
        using (Game g = Enter(b))
        {
            // a plunder costs a ticket; a longer distance than the friend's best wins
            DataManager.instance.AddProp(192001, 1);
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendItem#0.OnAddBtnClick");
            g.Do("press FriendOperation.OPPlunder");
            Assert.Equal(0, Player.getPropNumFromID(192001));
            bool won = false;
            RunEnds(g, battleEnum.Plunder, 100, 1000, w => won = w);
            Assert.True(won);
        }
        using (Game g = Enter(a))
        {
            // the challenge accepted from the mail: the higher score wins, both get the result
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("对你发起了挑战", g.Do("click MailItem#0"));
            g.Do("click Btn_Fire");
            RunEnds(g, battleEnum.Challenge, 800, 300);
            Assert.DoesNotContain(MailDataClass.Instance.mMailInfoDic.Values, m => m.smiType == 2);
        }
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("发起的挑战胜利了", g.Do("click MailItem#1"));
            Assert.Contains("胜利奖品 | 500 | [ff0000]VS | [ffffff]800", g.Screen);
            g.Do("click Btn_DekaronGive");
            g.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Contains("已领取", g.Screen);
            // the lost plunder: revenge
            Assert.Contains("对你进行了掠夺", g.Do("click MailItem#0"));
            g.Do("click Btn_Revenge");
            RunEnds(g, battleEnum.Revenge, 100, 2000);
            Assert.DoesNotContain(MailDataClass.Instance.mMailInfoDic.Values, m => m.smiType == 3);
        }
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("发起的挑战失败了", g.Do("click MailItem#0"));
        }
    }

    [Fact]
    public void AddingAFriendRefusesAnEmptyAnUnknownOrAListedId()
    {
        using (Game g = Enter(new Dev("social-addno")))
        {
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendUI.OnAddBtnClick");
            Assert.DoesNotContain("[Alert_yesUI]", g.Do("press AddFriendUI.YesBtnClick"));
            g.Do("set input 99999999");
            Assert.Contains("账号错误 添加失败", g.Do("press AddFriendUI.YesBtnClick"));
            Assert.DoesNotContain("[AddFriendUI]", g.Do("click yesBt"));
            g.Do("press FriendUI.OnAddBtnClick");
            g.Do("set input " + Player.ID);
            Assert.Contains("该好友已添加!", g.Do("press AddFriendUI.YesBtnClick"));
        }
    }

    [Fact]
    public void ChallengeAndPlunderRefusalsAndTooFewPumpkinsForAGift()
    {
        Dev a = new Dev("social-refuse-a"), b = new Dev("social-refuse-b");
        Challenge(a, b);
        try
        {
            Game.Server.ProtectSeconds = 3600;
            using (Game g = Enter(b))
            {
                g.Do("press MainUI.friendsbt_click");
                g.Do("press FriendItem#0.OnAddBtnClick");
                Assert.Contains("已经向好友发起挑战！", g.Do("press FriendOperation.OPDekaron"));
                Assert.Contains("前往商店 | 提示 | 挑战券不足！", g.Do("press FriendOperation.OPPlunder"));
                // too few pumpkins for a gift (大炮 costs 300)
                g.Do("click closeBt");
                g.Do("press FriendOperation.OPGive");
                Player.pumpkin = 100;
                Assert.Contains("前往商店 | 提示 | 南瓜不足!", g.Do("press PropItem#1.OnBtnClick"));
                Assert.Equal(100, Player.pumpkin);
                g.Do("click closeBt");
                g.Do("press ShopUI.shopbackbt_click");
                g.Do("press FriendItem#0.OnAddBtnClick");
                DataManager.instance.AddProp(192001, 1);
                g.Do("press FriendOperation.OPPlunder");
                RunEnds(g, battleEnum.Plunder, 100, 1000);
            }
            using (Game g = Enter(b))
            {
                // a plundered player is protected
                g.Do("press MainUI.friendsbt_click");
                g.Do("press FriendItem#0.OnAddBtnClick");
                Assert.Contains("玩家处于保护期不能进行掠夺或挑战！", g.Do("press FriendOperation.OPDekaron"));
            }
        }
        finally
        {
            Game.Server.ProtectSeconds = 0;
        }
    }

    [Fact]
    public void APlunderedPieceStaysWithTheWinnerOnBothDevicesAfterBackgroundAndBack()
    {
        Dev a = new Dev("social-prize-a"), b = new Dev("social-prize-b");
        Challenge(a, b);
        using (Enter(a)) { }
        using (Game g = Enter(b))
        {
            DataManager.instance.AddProp(192001, 1);
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendItem#0.OnAddBtnClick");
            g.Do("press FriendOperation.OPPlunder");
            RunEnds(g, battleEnum.Plunder, 100, 1000);
            // the prize is on the winner's device at once
            Assert.Equal(4, DataManager.instance.getFragmentNum(1));
            g.Do("pause");
            g.Do("resume");
        }
        // a's device still held 3 when it went on again
        foreach ((Dev d, int kart) in new[] { (a, 2), (b, 4) })
            using (Game g = Enter(d))
            {
                g.Do("pause");
                g.Do("resume");
                Assert.Contains("[FragmentUI] | " + kart + " | 卡丁车碎片", g.Do("press MainUI.fragmentbt_click"));
            }
    }

    [Fact]
    public void ThankingAGiftSendsTheGiverAThankYouMail()
    {
        Dev a = new Dev("social-thanks-a"), b = new Dev("social-thanks-b");
        Befriend(a, b);
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendItem#0.OnAddBtnClick");
            g.Do("press FriendOperation.OPGive");
            g.Do("press PropItem.OnBtnClick");
        }
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            g.Do("click MailItem#0");
            g.Do("click Btn_Receive");
            g.Do("press GetGiftUI.OnGetBtnClick");
            g.Do("click Btn_Thank");
            g.Do("click yesBt");
            g.Do("click Btn_Close");
        }
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("谢谢您的礼物", g.Do("click MailItem#0"));
        }
    }
}
