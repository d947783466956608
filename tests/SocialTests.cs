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
        // the tutorial run is done
        Player.isNew = 8;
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

    /// <summary>The battle's run is on: it runs these seconds and is quit from the pause menu to the result screen, which
    /// settles the battle as the game does; returns the run's score.</summary>
    static int RunEnds(Game g, battleEnum kind, float seconds)
    {
        Assert.Equal(("LightMap", kind), (Application.loadedLevelName, GameController.Instance.curBattleEnum));
        g.Do("wait " + seconds);
        g.Do("click pauseBt");
        g.Do("click quitGameBt");
        Assert.Contains("[ResultUI]", g.Screen);
        g.Do("wait 1");
        return GameController.Instance.curIntegral;
    }

    /// <summary>Opens the friend list and the operations on that friend's row (the rows go by integral).</summary>
    static void Friend(Game g, Dev friend)
    {
        g.Do("press MainUI.friendsbt_click");
        g.Do("press FriendItem#" + DataManager.instance.FriendsData.ToList().FindIndex(f => f.id == friend.Id) + ".OnAddBtnClick");
    }

    static void Give(Game g, Dev friend, string how)
    {
        Friend(g, friend);
        g.Do("press FriendOperation." + how);
        g.Do("press PropItem#0.OnBtnClick");
    }

    [Fact]
    public void FriendsAreAddedByIdListedAndDeleted()
    {
        Dev a = new Dev("social-friends-a"), b = new Dev("social-friends-b");
        Befriend(a, b);
        Assert.Contains(b.Id, Util.GetFriendData().Select(f => f.id));
        using (Game g = Enter(b))
        {
            // the list comes from the server at login and is cached
            Assert.Contains("ID:" + a.Id, g.Do("press MainUI.friendsbt_click"));
            Assert.Equal(new[] { a.Id, b.Id }, Util.GetFriendData().Select(f => f.id).OrderBy(i => i));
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
    public void AGiftIsPaidSentReceivedAndItsThanksReachTheGiver()
    {
        Dev a = new Dev("social-gift-a"), b = new Dev("social-gift-b");
        Befriend(a, b);
        using (Game g = Enter(b))
        {
            // the shop in give mode, paid with tomatoes (挑战券 costs 10), sent as a mail
            Give(g, a, "OPGive");
            Assert.Contains("赠送成功!", g.Screen);
            Assert.Equal(190, Player.tomato);
        }
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("赠送了你一件礼物", g.Do("click MailItem#0"));
            g.Do("click Btn_Receive");
            g.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Equal(1, Player.getPropNumFromID(192001));
            Assert.Contains("答谢成功!", g.Do("click Btn_Thank"));
            g.Do("click yesBt");
            g.Do("click Btn_Close");
        }
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("谢谢您的礼物", g.Do("click MailItem#0"));
        }
    }

    [Fact]
    public void AskingForHelpIsFreeAndTheFriendAgreesAndPaysOrIgnores()
    {
        Dev a = new Dev("social-help-a"), b = new Dev("social-help-b");
        Befriend(a, b);
        using (Game g = Enter(b))
        {
            Give(g, a, "OPHelp");
            Assert.Contains("求助信息已发送!", g.Screen);
            g.Do("press PropItem#1.OnBtnClick");
            Assert.Equal(200, Player.tomato);
            // none of the treasures can be given
            Assert.DoesNotContain("一车南瓜", g.Do("press ShopUI.OnPreciousTogClick"));
        }
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            g.Do("click MailItem#0");
            Assert.Contains("赠送成功!", g.Do("click Btn_HelpAgree"));
            Assert.Contains("已赠送", g.Do("click yesBt"));
            Assert.Equal(190, Player.tomato);
            g.Do("click MailItem#1");
            Assert.Contains("已忽略", g.Do("click Btn_HelpIgnore"));
        }
        using (Game g = Enter(b))
        {
            // the agreed help comes as a gift
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("赠送了你一件礼物", g.Do("click MailItem#0"));
            g.Do("click Btn_Receive");
            g.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Equal(1, Player.getPropNumFromID(192001));
        }
    }

    [Fact]
    public void ASystemGiftIsClaimedOnceAndANoticeIsDeleted()
    {
        Dev a = new Dev("social-system");
        using (Enter(a)) { }
        Game.Server.SendMail(a.Id, 1, "新年礼包", "{\"reward_id\":502}");
        Game.Server.SendMail(a.Id, 0, "维护公告 [@+]http://example.com/[@-]", "{}");
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            // pumpkins, tomatoes and each prop in a slot of their own
            Assert.Contains("| 新年礼包 | 100 | 5 | 2 | 1 |", g.Do("click MailItem#0"));
            g.Do("click Btn_Gift");
            g.Do("press GetGiftUI.OnGetBtnClick");
            // 一车南瓜 is 1000 pumpkins at once
            Assert.Equal((3100, 205, 2), (Player.pumpkin, Player.tomato, Player.getPropNumFromID(192001)));
            Assert.Contains("已领取", g.Screen);
            Assert.Contains("http://example.com/", g.Do("click MailItem#1"));
            g.Do("click Btn_ItemDelete#1");
            Assert.DoesNotContain("普通", g.Screen);
            g.Do("press MailUI.ClickEvent_Back");
        }
        using (Game g = Enter(a))
        {
            Assert.DoesNotContain("http://example.com/", g.Do("press MainUI.emailbt_click"));
        }
    }

    [Fact]
    public void AFriendRequestCanBeIgnored()
    {
        Dev a = new Dev("social-ignore-a"), c = new Dev("social-ignore-c");
        using (Enter(a)) { }
        using (Game g = Enter(c))
        {
            g.Do("press MainUI.friendsbt_click");
            g.Do("press FriendUI.OnAddBtnClick");
            g.Do("set input " + a.Id);
            g.Do("press AddFriendUI.YesBtnClick");
        }
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("好友ID:" + c.Id, g.Do("click MailItem#0"));
            g.Do("click Btn_FriendIgnore");
            Assert.Empty(MailDataClass.Instance.mMailInfoDic);
            g.Do("press MailUI.ClickEvent_Back");
        }
        using (Game g = Enter(a))
        {
            Assert.Equal(new[] { a.Id }, Util.GetFriendData().Select(f => f.id));
            Assert.DoesNotContain("好友ID:", g.Do("press MainUI.emailbt_click"));
        }
    }

    [Fact]
    public void RanksTotalWeeklyAndContestWithTheRunButtonWhileTheContestIsOn()
    {
        Dev a = new Dev("social-rank-a"), b = new Dev("social-rank-b");
        int contest = 0;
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
                contest = RunEnds(g, battleEnum.Contest, 2);
                Assert.Equal(contest, Player.contestintegral);
            }
            finally
            {
                Game.Server.StartContest(false);
            }
        }
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.rankbt_click");
            Assert.Contains("[RankUI] | 我 | 1 | " + contest + " | 9000", g.Do("press RankUI.ClickEvent_RankActive"));
            Assert.False(g.Find<RankUI>().runBtn.activeSelf);
        }
    }

    /// <summary>a and b become friends, both make fragments for three hours (3 of each), and b challenges a with a 2 s run; returns its score.</summary>
    static int Challenge(Dev a, Dev b)
    {
        Befriend(a, b);
        Game.Server.MoveClock(3 * 3600);
        using (Game g = Enter(b))
        {
            Friend(g, a);
            g.Do("press FriendOperation.OPDekaron");
            return RunEnds(g, battleEnum.Dekaron, 2);
        }
    }

    /// <summary>Plunders the friend with a run of these seconds (a ticket bought first).</summary>
    static void Plunder(Game g, Dev friend, float seconds)
    {
        DataManager.instance.AddProp(192001, 1);
        Friend(g, friend);
        g.Do("press FriendOperation.OPPlunder");
        Assert.Equal(0, Player.getPropNumFromID(192001));
        RunEnds(g, battleEnum.Plunder, seconds);
    }

    [Fact]
    public void AChallengeAcceptedFromTheMailIsWonByTheHigherScoreAndBothGetTheResult()
    {
        Dev a = new Dev("social-battle-a"), b = new Dev("social-battle-b");
        int theirs = Challenge(a, b), mine;
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("对你发起了挑战", g.Do("click MailItem#0"));
            g.Do("click Btn_Fire");
            mine = RunEnds(g, battleEnum.Challenge, 4);
            Assert.True(mine > theirs);
            Assert.DoesNotContain(MailDataClass.Instance.mMailInfoDic.Values, m => m.smiType == 2);
        }
        using (Game g = Enter(a))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("发起的挑战胜利了", g.Do("click MailItem#0"));
            Assert.Contains("胜利奖品 | " + theirs + " | [ff0000]VS | [ffffff]" + mine, g.Screen);
            g.Do("click Btn_DekaronGive");
            g.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Contains("已领取", g.Screen);
        }
        using (Game g = Enter(b))
        {
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("发起的挑战失败了", g.Do("click MailItem#0"));
        }
    }

    [Fact]
    public void AWonPlunderTakesAPieceThatStaysOnBothDevicesAndTheVictimTakesRevenge()
    {
        Dev a = new Dev("social-plunder-a"), b = new Dev("social-plunder-b");
        Challenge(a, b);
        using (Enter(a)) { }
        using (Game g = Enter(b))
        {
            // a longer distance than the friend's best wins one of its pieces, on the winner's device at once
            Plunder(g, a, 2);
            Assert.Contains("掠夺成功", g.Screen);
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
        using (Game g = Enter(a))
        {
            // the lost plunder (after the challenge in the list): revenge with a longer run takes a piece back
            g.Do("press MainUI.emailbt_click");
            Assert.Contains("对你进行了掠夺", g.Do("click MailItem#1"));
            g.Do("click Btn_Revenge");
            RunEnds(g, battleEnum.Revenge, 6);
            Assert.Contains("掠夺成功", g.Screen);
            Assert.Equal(3, DataManager.instance.getFragmentNum(1));
            Assert.DoesNotContain(MailDataClass.Instance.mMailInfoDic.Values, m => m.smiType == 3);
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
    public void ChallengeAndPlunderRefusals()
    {
        Dev a = new Dev("social-refuse-a"), b = new Dev("social-refuse-b");
        Challenge(a, b);
        try
        {
            Game.Server.ProtectSeconds = 3600;
            using (Game g = Enter(b))
            {
                Friend(g, a);
                Assert.Contains("已经向好友发起挑战！", g.Do("press FriendOperation.OPDekaron"));
                Assert.Contains("前往商店 | 提示 | 挑战券不足！", g.Do("press FriendOperation.OPPlunder"));
                g.Do("click closeBt");
                Plunder(g, a, 2);
            }
            using (Game g = Enter(b))
            {
                // a plundered player is protected
                Friend(g, a);
                Assert.Contains("玩家处于保护期不能进行掠夺或挑战！", g.Do("press FriendOperation.OPDekaron"));
            }
        }
        finally
        {
            Game.Server.ProtectSeconds = 0;
        }
    }
}
