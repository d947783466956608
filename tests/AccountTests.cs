/*
 * Drives whole account flows through Game, one device at a time, and checks both the device's
 * static state (Player, Channel, PrefabManager) and what the shared Server holds. Post sends a
 * form straight to that server as a second client would, and Record reads a player back through
 * the admin list. Together they let a test see what the device uploaded, or change the account
 * behind the device's back. Most tests use the server that the first online Game starts. The
 * upgrade and resource tests start their own server and point a fresh start at it through
 * GAME_SERVER_URL before Game.Watch runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using GameServer;
using LitJson;
using Start;
using UnityEngine;
using Xunit;

/// <summary>Issue 5: logins, version check, heartbeat, token error, logout, offline.</summary>
public class AccountTests
{
    /// <summary>Posts an action to the shared server as another client would; returns the result.</summary>
    static JsonData Post(string action, string form = "")
    {
        // Game.Server is only set once an online Game has been made, so Post and Record need one
        // first; the reply's JSON is parsed and only its result member is returned.
        using (HttpClient http = new HttpClient())
        {
            // The form goes out exactly as given, so callers must escape their own values; a plain
            // value such as uuid=account-beat-bot needs no escaping.
            StringContent body = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded");
            string json = http.PostAsync("http://127.0.0.1:" + Game.Server.Port + "/" + action, body).Result.Content.ReadAsStringAsync().Result;
            return JsonMapper.ToObject(json)["result"];
        }
    }

    /// <summary>The player's record as the server keeps it.</summary>
    static JsonData Record(int id)
    {
        // Single throws unless exactly one listed player has the id, so a record the server does
        // not have fails the test here.
        return Post("admin/players").Cast<JsonData>().Single(p => (int)p["id"] == id);
    }


    [Fact]
    public void GuestLoginUploadsThePlayerShowsTheLuckyDrawOnceADayAndTheNextStartShowsTheLoginAgain()
    {
        Game first;
        using (first = new Game("account-guest"))
        {
            // Set before the login, so the upload the guest login makes carries 2345 and the
            // server's coin field shows it.
            Player.pumpkin = 2345;
            first.Do("press LoginUI.OnTouristBtClick");
            Assert.Contains("[LucydrawUI]", first.Screen);
            Assert.Equal(Channel.LOGIN_TOURIST, Channel.CurLogin);
            Assert.Equal(2345, (int)Record(Player.ID)["coin"]);
            first.Do("press LucydrawUI.EnterGame");
        }
        // Read after the first block ends: Game.Dispose only checks for exceptions, so the static
        // Player state is still there for the next start.
        int id = Player.ID;
        using (Game next = first.Restart())
        {
            // GameController.Init resets PrefabManager.ingame at every start: the login screen comes again
            Assert.Contains("[LoginUI]", next.Screen);
            next.Do("press LoginUI.OnTouristBtClick");
            Assert.Contains("[MainUI]", next.Screen);
            // The lucky draw shows once a day, so the second login of the same day goes straight
            // to the main screen.
            Assert.DoesNotContain("[LucydrawUI]", next.Screen);
            Assert.Equal(id, Player.ID);
        }
    }

    /// <summary>A guest (with 3456 pumpkins) logs in with the social app on its next start.</summary>
    static Game GuestThenSocial(string device)
    {
        Game game;
        using (game = new Game(device))
        {
            game.Do("press LoginUI.OnTouristBtClick");
            // Set after the guest's login, so the 3456 is not part of that login's upload.
            Player.pumpkin = 3456;
        }
        // The restarted game is not disposed here; the caller's using block disposes it.
        game = game.Restart();
        // Restart keeps the same phone object, so the social user set here holds for this start; a
        // fresh Game replaces the phone, which is why the other tests set WXUser after
        // constructing it.
        Game.Phone.WXUser = device;
        game.Do("press LoginUI.OnWeiXinBtClick");
        Assert.Contains("已存在游客玩家数据，是否同步到当前微信账号？", game.Screen);
        return game;
    }

    [Fact]
    public void SocialLoginOfAGuestCarriesTheGuestDataOverWhenAsked()
    {
        using (Game game = GuestThenSocial("account-wx-yes"))
        {
            int guest = Player.ID;
            game.Do("click yesBt");
            Assert.Equal(Channel.LOGIN_WEIXIN, Channel.CurLogin);
            // The social account gets its own id, different from the guest's.
            Assert.NotEqual(guest, Player.ID);
            Assert.Equal(3456, (int)Record(Player.ID)["coin"]);
            Assert.Contains("[MainTop]", game.Screen);
        }
    }

    [Fact]
    public void SocialLoginOfAGuestThatSaysNoClearsTheGuestDataAndDownloadsTheAccount()
    {
        using (Game game = GuestThenSocial("account-wx-no"))
        {
            game.Do("click noBt");
            Assert.Equal(Channel.LOGIN_WEIXIN, Channel.CurLogin);
            // 2000 is what a fresh account starts with (the MainTop line in MenuTests shows the
            // same), so the guest's pumpkins were not carried over.
            Assert.Equal(2000, Player.pumpkin);
            Assert.Equal(2000, (int)Record(Player.ID)["coin"]);
            // the cleared data include the day of the lucky draw
            Assert.Contains("[LucydrawUI]", game.Screen);
        }
    }

    [Fact]
    public void SocialLoginOnAnotherDeviceDownloadsTheAccountAndTheFirstDeviceUploads()
    {
        using (Game a = new Game("account-wx-a"))
        {
            Game.Phone.WXUser = "account-wx-two";
            Player.pumpkin = 4567;
            a.Do("press LoginUI.OnWeiXinBtClick");
            // The social login on device a uploads its 4567 pumpkins to the account.
            Assert.Equal(4567, (int)Record(Player.ID)["coin"]);
        }
        using (Game b = new Game("account-wx-b"))
        {
            Game.Phone.WXUser = "account-wx-two";
            b.Do("press LoginUI.OnWeiXinBtClick");
            // Device b has its own new save folder, so the 4567 can only have come from
            // downloading the account.
            Assert.Equal(4567, Player.pumpkin);
        }
    }

    [Fact]
    public void SocialLoginWithoutTheAppAsksToInstallIt()
    {
        using (Game game = new Game("account-wx-none"))
        {
            Game.Phone.WXInstalled = false;
            game.Do("press LoginUI.OnWeiXinBtClick");
            Assert.Contains("请安装最新版微信客户端!", game.Screen);
            // No login took place, so the player id is still 0.
            Assert.Equal(0, Player.ID);
        }
    }

    /// <summary>Starts a device against its own server and returns the screens of every frame until the login screen (at most 1000 frames).</summary>
    static List<string> StartWatching(Server server, string saveDir)
    {
        // The start reads this address, so it must be set before Game.Watch calls Shell.Start;
        // unlike the Game constructor, Watch neither replaces the phone nor resets the mail store.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + server.Port + "/");
        return Game.Watch(saveDir);
    }

    [Fact]
    public void AForcedUpgradeStopsTheStartWithAnAlert()
    {
        // A server of its own, so forcing the upgrade does not reach the shared Game.Server that
        // the other tests use.
        Server server = new Server(0) { ForceUpgrade = true };
        server.Start();
        try
        {
            List<string> seen = StartWatching(server, Directory.CreateTempSubdirectory("game-").FullName);
            // Watch stops only at the login screen or after 1000 frames; the last frame seen must
            // still show the too-old-version alert.
            Assert.Contains("当前版本过低!", seen.Last());
            Assert.DoesNotContain(seen, s => s.Contains("正在载入游戏数据"));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void OfferedResourcesAreDownloadedUnzippedIntoTheGameFilesAndUsed()
    {
        string dir = Directory.CreateTempSubdirectory("res-").FullName;
        string bundle = Path.Combine(dir, "system_configfile.assetbundle");
        // The shipped bundle folder is copied so that the offered one is complete, with only its
        // bulletin replaced by a new notice.
        Directory.CreateDirectory(bundle);
        string shipped = Path.Combine(Engine.AssetsPath, "StreamingAssets", "system_configfile.assetbundle");
        foreach (string f in Directory.GetFiles(shipped))
            File.Copy(f, Path.Combine(bundle, Path.GetFileName(f)));
        File.WriteAllText(Path.Combine(bundle, "sts_config_bulletin.txt"), "[{\"content\":\"新资源已更新！\"}]");
        // With the base directory included, every entry sits under system_configfile.assetbundle/,
        // so unzipping into the save folder recreates that folder.
        ZipFile.CreateFromDirectory(bundle, Path.Combine(dir, "tables.zip"), CompressionLevel.Fastest, true);
        File.WriteAllText(Path.Combine(dir, "note.txt"), "2");
        using (ZipArchive z = ZipFile.Open(Path.Combine(dir, "note.zip"), ZipArchiveMode.Create))
            z.CreateEntryFromFile(Path.Combine(dir, "note.txt"), "note.txt");

        Server server = new Server(0);
        // Offered as resource version 2 with two files, so the start counts (0/2) and then (1/2).
        server.OfferResources(2, Path.Combine(dir, "tables.zip"), Path.Combine(dir, "note.zip"));
        server.Start();
        try
        {
            string save = Directory.CreateTempSubdirectory("game-").FullName;
            List<string> seen = StartWatching(server, save);
            Assert.Contains(seen, s => s.Contains("正在更新资源...(0/2)"));
            Assert.Contains(seen, s => s.Contains("正在更新资源...(1/2)"));
            Assert.Contains("[LoginUI]", seen.Last());
            // The first archive is unpacked into the bundle folder, the second archive's file
            // lands at the top of the save folder, and the downloaded zip itself is deleted.
            Assert.True(File.Exists(Path.Combine(save, "system_configfile.assetbundle", "sts_config_bulletin.txt")));
            Assert.True(File.Exists(Path.Combine(save, "note.txt")));
            Assert.False(File.Exists(Path.Combine(save, "tables.zip")));
            // The version moves to the offered 2 only when every file arrived; the next test shows
            // it stays at 1 otherwise.
            Assert.Equal(2, PrefabManager.Android_resversion);
            Assert.Equal("新资源已更新！", DataManager.instance.getNotice().content);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void AFailedDownloadOrUnzipGoesOnWithTheResourcesItHasAndIsOfferedAgain()
    {
        string dir = Directory.CreateTempSubdirectory("res-").FullName;
        // A text file with a zip name, so its download succeeds and the unzip fails.
        File.WriteAllText(Path.Combine(dir, "broken.zip"), "not a zip");
        Server server = new Server(0);
        // This path is never created, so the download fails.
        server.OfferResources(2, Path.Combine(dir, "missing.zip"));
        server.Start();
        try
        {
            string save = Directory.CreateTempSubdirectory("game-").FullName;
            Assert.Contains("[LoginUI]", StartWatching(server, save).Last());
            Assert.Equal(1, PrefabManager.Android_resversion);
            // Same save folder: the second start is the same device, which is offered version 2
            // again, now with one file, hence (0/1).
            server.OfferResources(2, Path.Combine(dir, "broken.zip"));
            List<string> seen = StartWatching(server, save);
            Assert.Contains(seen, s => s.Contains("正在更新资源...(0/1)"));
            Assert.Contains("[LoginUI]", seen.Last());
            Assert.Equal(1, PrefabManager.Android_resversion);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void TheHeartbeatFetchesNewMail()
    {
        using (Game game = new Game("account-beat-mail").ToMainScreen())
        {
            Game.Server.SendMail(Player.ID, 0, "account heartbeat", "{}");
            // Waiting five seconds gives the heartbeat time to call the server and see the new
            // mail.
            game.Do("wait 5");
            Assert.Equal(1, MailDataClass.Instance.hasNew);
        }
    }

    [Fact]
    public void TheHeartbeatRereadsTheFriendsWhenTheyChange()
    {
        using (Game game = new Game("account-beat-friends").ToMainScreen())
        {
            int me = Player.ID;
            // another player asks to be a friend and the request is taken: the server says "friends changed"
            JsonData bot = Post("touristLogin", "uuid=account-beat-bot");
            Post("applyFriend", "player_id=" + bot["player_id"] + "&token=" + bot["token"] + "&friend_id=" + me);
            // The friend request arrives as this player's newest mail, whose id the acceptance
            // needs.
            int mail = (int)Post("getMaillist", "player_id=" + me + "&token=" + PrefabManager.token).Cast<JsonData>().Last()["mail_id"];
            // Accepted on the server behind the device's back, so the device's friend list stays
            // stale until the heartbeat reports the change.
            Post("sureAddFriend", "player_id=" + me + "&token=" + PrefabManager.token + "&mail_id=" + mail + "&agree=1");
            Assert.DoesNotContain(DataManager.instance.FriendsData, f => f.id == (int)bot["player_id"]);
            game.Do("wait 5");
            Assert.Contains(DataManager.instance.FriendsData, f => f.id == (int)bot["player_id"]);
        }
    }

    [Fact]
    public void TheHeartbeatFollowsTheContest()
    {
        using (Game game = new Game("account-beat-contest").ToMainScreen())
        {
            Assert.False(DataManager.instance.IsContestTime);
            try
            {
                // The contest state lives on the shared server, so the finally block turns it off
                // again for the tests that follow.
                Game.Server.StartContest(true);
                game.Do("wait 5");
                Assert.True(DataManager.instance.IsContestTime);
            }
            finally
            {
                Game.Server.StartContest(false);
            }
        }
    }

    [Fact]
    public void TheHeartbeatPushesThePlayerWhenAsked()
    {
        using (Game game = new Game("account-beat-push").ToMainScreen())
        {
            Player.pumpkin = 4321;
            // The queued command is one the heartbeat answers by uploading the player, as the coin
            // check after the wait shows.
            Game.Server.QueueCommand(Player.ID, 3);
            game.Do("wait 5");
            Assert.Equal(4321, (int)Record(Player.ID)["coin"]);
        }
    }

    [Fact]
    public void WhenTheAccountLogsInOnAnotherDeviceTheNextCallLogsThisOneOut()
    {
        using (Game game = new Game("account-twice"))
        {
            Game.Phone.WXUser = "account-wx-twice";
            game.ToMainScreen("press LoginUI.OnWeiXinBtClick");
            // A second login to the same social account from another uuid; the device learns of it
            // on its next server call.
            Post("weixinLogin", "code=account-wx-twice&uuid=another-device");
            game.Do("wait 5");
            Assert.Contains("您的账号在另一设备登录，被迫下线!", game.Screen);
            game.Do("click yesBt");
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void LogoutAsksPushesTheDataClearsItAndShowsTheLoginScreen()
    {
        using (Game game = new Game("account-logout"))
        {
            game.ToMainScreen();
            int me = Player.ID;
            Player.pumpkin = 5678;
            // 5678 pumpkins are set only on the device; logging out must upload them before
            // clearing the data.
            game.Do("press MainUI.setbt_click");
            game.Do("press SettingUI.OnBtnClick logOutBtn");
            Assert.Contains("注销账号将删除游戏数据，是否注销？", game.Screen);
            game.Do("click noBt");
            Assert.Contains("[SettingUI]", game.Screen);
            Assert.Equal(me, Player.ID);

            game.Do("press SettingUI.OnBtnClick logOutBtn");
            game.Do("click yesBt");
            // The upload came before the clearing: the server holds 5678 for the old id, while the
            // device is back at id 0 with an empty token.
            Assert.Equal(5678, (int)Record(me)["coin"]);
            Assert.Equal(0, Player.ID);
            Assert.Equal("", PrefabManager.token);
            Assert.Contains("[LoginUI]", game.Screen);
            Assert.DoesNotContain("[MainUI]", game.Screen);
        }
    }

    [Fact]
    public void OfflineTheGuestStillEntersAndNetworkActionsFail()
    {
        using (Game game = new Game("account-offline", online: false))
        {
            game.Do("press LoginUI.OnWeiXinBtClick");
            // Offline, the social login fails with an alert; dismissing it leaves the login
            // screen, where the guest button still works.
            Assert.Contains("登录失败!", game.Screen);
            game.Do("click yesBt");
            game.ToMainScreen();
            // No server gave the guest an id, so it stays 0.
            Assert.Equal(0, Player.ID);
            game.Do("press MainUI.signbt_click");
            Assert.Contains("数据请求失败!", game.Screen);
            game.Do("wait 10");
            Assert.Contains("[MainUI]", game.Screen);
        }
    }
}
