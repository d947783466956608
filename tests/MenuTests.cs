/*
 * Checks the main screen and the menus opened from it by playing a device through Game and reading
 * Game.Screen, where each shown screen is one line: its bracketed name followed by texts separated
 * by " | ". Line picks out one such line. Mark and Noticed read badges straight from the UI
 * objects, Noticed through a private field. Totals lines up pumpkins, tomatoes and chosen prop
 * counts, either as the player holds them or as a reward's fixed contents would give them, so a
 * change across a tap can be matched to a prize. Claim uses Totals to check a gift screen against
 * what was granted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Issue 6, first half: the main screen, lucky draw, sign-in, settings, achievements, fragments, gifts.</summary>
public class MenuTests
{
    /// <summary>A new tourist on the main screen (the day's sign-in screen closed).</summary>
    static Game OnMain(string device)
    {
        // The new Game is returned undisposed; callers wrap it in using.
        return OnMain(new Game(device));
    }

    static Game OnMain(Game game)
    {
        return game.ToMainScreen();
    }

    static string Line(Game game, string screen)
    {
        // For example, Line(game, "MainTop") gives "[MainTop] | 25 | 2000 | 200"; a screen that is
        // not shown gives an empty string, so the asserts fail on text instead of on null.
        return game.Screen.Split('\n').FirstOrDefault(l => l.StartsWith("[" + screen + "]")) ?? "";
    }

    /// <summary>The count on a main-screen button's exclamation mark, or null.</summary>
    static string Mark(string button)
    {
        // (looked up without Find, which makes missing children in a placeholder)
        foreach (Transform b in MainUI.Instance.transform)
            foreach (Transform mark in b)
                if (b.name == button && mark.gameObject.activeSelf)
                    return mark.GetComponentInChildren<UILabel>().text;
        // Null when no child named button exists or none of its children is active; otherwise the
        // label text of its first active child.
        return null;
    }

    /// <summary>The main-screen buttons that carry a notice effect.</summary>
    static IEnumerable<string> Noticed()
    {
        // uiEffects is private: a map keyed by the button that carries each effect.
        var effects = (Dictionary<GameObject, GameObject>)typeof(UIEffectController)
            .GetField("uiEffects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIEffectController.Instance);
        // Keys equal to null are skipped before their names are read.
        return effects.Keys.Where(k => k != null).Select(k => k.name);
    }

    [Fact]
    public void MainScreenShowsTheTotalsAndTheMarquee()
    {
        using (Game game = new Game("menus-main"))
        {
            // Added before the login, so the marquee is there when the main screen first comes up;
            // the two notices then show in turn.
            Game.Server.Marquee.AddRange(new[] { "第一条公告", "第二条公告" });
            OnMain(game);
            // The energy, pumpkins and tomatoes of a new guest: 25, 2000 and 200.
            Assert.Equal("[MainTop] | 25 | 2000 | 200", Line(game, "MainTop"));
            Assert.StartsWith("[MainUI] | 第一条公告", Line(game, "MainUI"));
            game.Do("wait 8");
            Assert.StartsWith("[MainUI] | 第二条公告", Line(game, "MainUI"));
        }
    }

    [Fact]
    public void EnergyRefillsOneAMinuteUpTo25AndShowsWhenTheBarIsRefreshed()
    {
        using (Game game = OnMain("menus-energy"))
        {
            Player.energy = 20;
            // 20 energy with the last refresh three minutes ago: opening settings refreshes the
            // bar, which shows 20 + 3 = 23.
            Player.energyRefreshTime = DateTime.Now.AddMinutes(-3).ToString();
            game.Do("press MainUI.setbt_click");
            Assert.Equal("[MainTop] | 23 | 2000 | 200", Line(game, "MainTop"));
            // Thirty minutes would add 30, but the bar stops at 25.
            Player.energyRefreshTime = DateTime.Now.AddMinutes(-30).ToString();
            game.Do("press SettingUI.OnBtnClick returnBtn");
            Assert.Equal("[MainTop] | 25 | 2000 | 200", Line(game, "MainTop"));
        }
    }

    [Fact]
    public void EachMainScreenButtonOpensItsScreenAndItsBackButtonReturns()
    {
        using (Game game = OnMain("menus-buttons"))
        {
            // Each row gives the MainUI handler that is pressed, the screen it must open and the
            // action that closes it again; two different buttons open the lucky draw.
            string[][] buttons =
            {
                new[] { "setbt_click", "SettingUI", "SettingUI.OnBtnClick returnBtn" },
                new[] { "mybt_click", "DressUI", "DressUI.OnBackBtnClick" },
                new[] { "achivementbt_click", "AchievementUI", "AchievementUI.ClickEvent_CloseMain" },
                new[] { "shopbt_click", "ShopUI", "ShopUI.shopbackbt_click" },
                new[] { "signbt_click", "SigninUI", "SigninUI.signinclose" },
                new[] { "fragmentbt_click", "FragmentUI", "FragmentUI.OnBackBtnClick" },
                new[] { "main_inGamebt_click", "CheckpointUI", "CheckpointUI.checkpoint_backbt_click" },
                new[] { "backbt_click", "LucydrawUI", "LucydrawUI.EnterGame" },
                new[] { "gotTurntable", "LucydrawUI", "LucydrawUI.EnterGame" },
            };
            foreach (string[] b in buttons)
            {
                game.Do("press MainUI." + b[0]);
                Assert.Contains("[" + b[1] + "]", game.Screen);
                game.Do("press " + b[2]);
                Assert.DoesNotContain("[" + b[1] + "]", game.Screen);
                Assert.Contains("[MainUI]", game.Screen);
            }
        }
    }

    [Fact]
    public void MainScreenBadgesMailAchievementsFragmentsAndSignIn()
    {
        using (Game game = OnMain("menus-badges"))
        {
            // A new guest has no badge on mail or achievements and no effect on the bag.
            Assert.Null(Mark("emailbt"));
            Assert.Null(Mark("achivementbt"));
            Assert.DoesNotContain("bagbt", Noticed());

            Game.Server.SendMail(Player.ID, 0, "hello", "{}");
            game.Do("wait 6");
            // Level 2 meets the first achievement's condition, and 10 pieces of fragment 1 are the
            // full set the cart needs, so both should be marked.
            Player.level = 2;
            Player.fragment = new[] { new player_fragment { id = 1, num = 10 } };
            // no sign-in reply kept: the re-check's comes after its other badges are shown
            DataManager.instance.rqbackSignin = null;
            // Opening and closing settings brings the main screen back, which checks its badges
            // again with these values.
            game.Do("press MainUI.setbt_click");
            game.Do("press SettingUI.OnBtnClick returnBtn");
            Assert.Equal("1", Mark("emailbt"));
            Assert.Equal("1", Mark("achivementbt"));
            Assert.Equal("10", MainUI.Instance.FramentNumLabel.text);
            Assert.Contains("bagbt", Noticed());
            // days after the 28th have no sign-in
            Assert.Equal(DateTime.Now.Day <= 28, Noticed().Contains("signbt"));
        }
    }

    [Fact]
    public void HeroViewSwitchesBetweenTheSheepAndItsEquipment()
    {
        using (Game game = new Game("menus-hero"))
        {
            Player.equipment = 101001;
            OnMain(game);
            // The cart object is private to ShaunController, so it is read by reflection.
            GameObject kart = (GameObject)typeof(ShaunController).GetField("kaDingChe", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ShaunController.Instance);
            // With an equipment set, the button shows the equipment's sprite while the sheep is
            // shown; each press swaps the view and the sprite.
            Assert.Equal("dj_kadingche", MainUI.Instance.eqSprite.spriteName);
            Assert.False(kart.activeSelf);
            game.Do("press MainUI.ChangeShaunState");
            Assert.True(kart.activeSelf);
            Assert.Equal("ME", MainUI.Instance.eqSprite.spriteName);
            game.Do("press MainUI.ChangeShaunState");
            Assert.False(kart.activeSelf);
        }
    }

    /// <summary>Pumpkins, tomatoes and held props of the given ids.</summary>
    static int[] Totals(params int[] props)
    {
        // The layout is pumpkins, then tomatoes, then the count held of each id in the order
        // given.
        return new[] { Player.pumpkin, Player.tomato }.Concat(props.Select(Player.getPropNumFromID)).ToArray();
    }

    static int[] Totals(Fixed fix, int[] props)
    {
        // The same layout for what a reward fixes: a missing prop list counts as none, and a prop
        // listed twice is added up.
        Item_Prop[] held = fix.prop ?? new Item_Prop[0];
        return new[] { fix.pumpkin, fix.tomato }.Concat(props.Select(id => held.Where(p => p.id == id).Sum(p => p.num))).ToArray();
    }

    [Fact]
    public void LuckyDrawSpinsTwiceFreeThenFor500PumpkinsAndGrantsThePrize()
    {
        using (Game game = new Game("menus-draw"))
        {
            game.Do("press LoginUI.OnTouristBtClick");
            Assert.EndsWith("| 免费", Line(game, "LucydrawUI"));
            // The rewards the wheel can land on.
            List<Reward> wheel = DataManager.instance.getRandomRewardbyType(1);
            // Every prop id that any wheel prize holds, so Totals sees whatever a spin grants.
            int[] ids = wheel.SelectMany(r => r.Fix.prop ?? new Item_Prop[0]).Select(p => p.id).Distinct().ToArray();
            // Three spins: the day's two free ones, then one that costs 500 pumpkins.
            for (int spin = 0; spin < 3; spin++)
            {
                int[] before = Totals(ids);
                game.Do("press LucydrawItem.OngoBtnClick");
                // The top bar is disabled while the gift screen is up and is enabled again after
                // the wait.
                Assert.False(MainTop.Instance.enabled);
                string shown = Line(game, "GetGiftUI");
                game.Do("press GetGiftUI.OnGetBtnClick");
                int[] gained = Totals(ids).Zip(before, (a, b) => a - b).ToArray();
                if (spin == 2)
                    gained[0] += 500;
                // Single fails if no prize, or more than one prize, has exactly these contents.
                Reward prize = wheel.Single(r => gained.SequenceEqual(Totals(r.Fix, ids)));
                Assert.True(prize.probability > 0);
                Assert.Contains("| X" + gained.Max(), shown);
                // After the first spin one free turn is left; after the second and third spins the
                // button shows the 500 price.
                Assert.EndsWith(spin == 0 ? "| 免费" : "| 500", Line(game, "LucydrawUI"));
                game.Do("wait 5");
                Assert.True(MainTop.Instance.enabled);
            }
        }
    }

    [Fact]
    public void APaidLuckyDrawSpinWithTooFewPumpkinsIsRefusedTillANewDayGivesTheFreeTurnsBack()
    {
        using (Game game = OnMain("menus-draw-short"))
        {
            Player.freeRewardTimes = 0;
            // No free turns, and one pumpkin short of the 500 a spin costs.
            Player.pumpkin = 499;
            game.Do("press MainUI.gotTurntable");
            game.Do("press LucydrawItem.OngoBtnClick");
            Assert.Contains("[Alert_yesUI] | 前往商店 | 提示 | 南瓜不足!", game.Screen);
            Assert.DoesNotContain("[GetGiftUI]", game.Screen);
            Assert.Equal(499, Player.pumpkin);
            game.Do("click closeBt");

            // the last free turns were taken yesterday
            PlayerPrefs.SetString("freeRewardDay", DateTime.Now.AddDays(-1).ToShortDateString());
            // A new day gives the free turns back, so this spin is granted without pumpkins, and
            // freeRewardTimes reads 1 after it.
            game.Do("press LucydrawItem.OngoBtnClick");
            Assert.Contains("[GetGiftUI]", game.Screen);
            Assert.Equal(1, Player.freeRewardTimes);
        }
    }

    [Fact]
    public void AchievementsShowTheirConditionsAndAReachedOneIsClaimedOnce()
    {
        using (Game game = OnMain("menus-achieve"))
        {
            // Level 2 reaches the first achievement; the 1500 m run is shown on the screen and
            // places the route marker.
            Player.level = 2;
            Player.distance = 1500;
            game.Do("press MainUI.achivementbt_click");
            Assert.Equal("[AchievementUI] | 初出茅庐 | 小有名气 | 跑酷达人 | 1500米", Line(game, "AchievementUI"));
            // the marker walks the route up to the distance run: 1000 m at the second, then 400 m of its 1000 m leg
            Assert.Equal(11, Player.achievementRouteIndex);

            // Tapping an achievement that is not yet reached opens its conditions.
            game.Do("click DragScrolView_SingleItem_2");
            Assert.Contains("| 跑酷达人 | 1.获得道具大炮0/1  | 2.游戏总积分达到10000 | 3.累计距离达到5000米", game.Screen);
            game.Do("click Btn_CloseConditions");
            Assert.Equal("[AchievementUI] | 初出茅庐 | 小有名气 | 跑酷达人 | 1500米", Line(game, "AchievementUI"));

            game.Do("click DragScrolView_SingleItem_0");
            // The first achievement is reached, so tapping it offers its 200 pumpkins: 2000 + 200
            // = 2200 once taken.
            Assert.Equal("[GetGiftUI] | 恭喜获得 | 领取 | X200", Line(game, "GetGiftUI"));
            game.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Equal(2200, Player.pumpkin);
            Assert.Equal(1, Player.achievementID);
            // A second tap grants nothing; it shows the conditions with the already-claimed
            // marker.
            game.Do("click DragScrolView_SingleItem_0");
            Assert.DoesNotContain("[GetGiftUI]", game.Screen);
            Assert.Contains("| 初出茅庐 | 1.角色等级达到2", game.Screen);
            Assert.True(game.Find<AchievementUI>().areadyObj.activeInHierarchy);
            Assert.Equal(2200, Player.pumpkin);
        }
    }

    [Fact]
    public void FragmentsOfAFullSetAreSynthesisedIntoTheirProp()
    {
        // the server makes a piece of each fragment an hour: ten hours on, the next start brings them
        Game first = OnMain("menus-fragments");
        // Ten hours on, the server has made 10 pieces of each fragment, which the next start
        // downloads.
        Game.Server.MoveClock(10 * 3600);
        using (Game game = OnMain(first.Restart()))
        {
            game.Do("press MainUI.fragmentbt_click");
            // 10 pieces of each: the cart needs 10 and the ice cream needs 5.
            Assert.Equal("[FragmentUI] | 10 | 卡丁车碎片 | 集齐10个碎片可合成卡丁车 | 10 | 冰淇淋碎片 | 集齐5个碎片可合成冰淇淋", Line(game, "FragmentUI"));
            FragmentItem[] items = game.Find<FragmentUI>().GetComponentsInChildren<FragmentItem>();
            // One combine of the cart uses its 10 pieces, and two of the ice cream use 5 each,
            // giving counts 1 and 2.
            game.Do("press FragmentItem#0.OnCompoundsBtnClick");
            game.Do("press FragmentItem#1.OnCompoundsBtnClick");
            game.Do("press FragmentItem#1.OnCompoundsBtnClick");
            Assert.Equal((1, 2), (Player.getPropNumFromID(101001), Player.getPropNumFromID(184001)));
            // the last pieces are used up: too few are left, the combine buttons take no taps
            Assert.Equal("[FragmentUI] | 0 | 卡丁车碎片 | 集齐10个碎片可合成卡丁车 | 0 | 冰淇淋碎片 | 集齐5个碎片可合成冰淇淋", Line(game, "FragmentUI"));
            Assert.False(items[0].BtnCol.enabled || items[1].BtnCol.enabled);
        }
        // the server took them
        using (OnMain(first.Restart()))
            Assert.Equal(0, DataManager.instance.getFragmentNum(1) + DataManager.instance.getFragmentNum(2));
    }

    /// <summary>Takes the gift on screen and checks that what it showed is what was granted.</summary>
    static void Claim(Game game, params int[] props)
    {
        // What the gift screen shows is read before the gift is taken.
        GiftData[] shown = game.Find<GetGiftUI>().GetComponentsInChildren<GiftItem>().Select(i => i.Data).ToArray();
        int[] before = Totals(props);
        game.Do("press GetGiftUI.OnGetBtnClick");
        int[] gained = Totals(props).Zip(before, (a, b) => a - b).ToArray();
        // The shown pumpkins, tomatoes and prop amounts must equal the gains; props are summed
        // only over the ids given, so a prop outside them counts as nothing gained.
        Assert.Equal(new[] { shown.Sum(d => d.pumpkinNum), shown.Sum(d => d.tomato), shown.Sum(d => d.propNum) },
            new[] { gained[0], gained[1], gained.Skip(2).Sum() });
    }

    [Fact]
    public void SignInTodayThenMakeUpTheMissedDaysForTomatoes()
    {
        using (Game game = new Game("menus-signin"))
        {
            game.Do("press LoginUI.OnTouristBtClick");
            game.Do("press LucydrawUI.EnterGame");
            // On the 10th: 9 days to make up and 1 signed today. After the 28th there is no
            // sign-in, so on the 30th 28 days are missed and none is signed.
            int today = DateTime.Now.Day, missed = Math.Min(today - 1, 28), signed = today <= 28 ? 1 : 0;
            if (today <= 28)
            {
                // not signed today: the sign-in screen opens over the main screen
                Assert.Contains("| 签到 |", Line(game, "SigninUI"));
                game.Do("press SigninUI.todaySignin_click");
                Claim(game, 192001);
                Assert.Contains("| 关闭 |", Line(game, "SigninUI"));
                Assert.True(game.Find<SigninUI>().monthtable.transform.Find(today + "/sign").gameObject.activeSelf);
            }
            else
                game.Do("press MainUI.signbt_click");
            // the month's days with their rewards, then the 7, 14, 21 and 28 days' ones
            Assert.StartsWith("[SigninUI] | 1 | 100 | 2 | 5 | 3 | 1 | 4 | 100 |", Line(game, "SigninUI"));
            Assert.Contains("| 28 | 100 | 500 | 20 | 2 | 1 |", Line(game, "SigninUI"));
            Assert.Contains("累计签到 [00ff00]" + signed + "[-] 天", Line(game, "SigninUI"));
            if (missed == 0)
                return;

            Assert.Contains("| 补签" + missed + "天 |", Line(game, "SigninUI"));
            // Making up costs 5 tomatoes a day, so 9 missed days show X45.
            Assert.EndsWith("| X" + 5 * missed, Line(game, "SigninUI"));
            // One tomato short, so the make-up is refused.
            Player.tomato = 5 * missed - 1;
            game.Do("press SigninUI.buqian_click");
            Assert.Contains("[Alert_yesUI] | 前往商店 | 提示 | 番茄不足!", game.Screen);
            game.Do("click closeBt");
            Assert.DoesNotContain("[Alert_yesUI]", game.Screen);

            Player.tomato = 200;
            game.Do("press SigninUI.buqian_click");
            // The cost is taken: with 9 missed days, 200 - 45 = 155.
            Assert.Equal(200 - 5 * missed, Player.tomato);
            Claim(game, 192001, 184001);
            // Reaching 7 signed days adds a second gift, the 7 days' reward.
            if (signed + missed >= 7)
                Claim(game, 192001, 184001);
            Assert.DoesNotContain("[GetGiftUI]", game.Screen);
            Assert.Contains("累计签到 [00ff00]" + (signed + missed) + "[-] 天", Line(game, "SigninUI"));
            Assert.DoesNotContain("补签", Line(game, "SigninUI"));
        }
    }

    [Fact]
    public void SettingsKeepVolumesAndTipsAcrossStartsAndOpenMoreGamesAndAbout()
    {
        using (Game game = OnMain("menus-settings"))
        {
            game.Do("press MainUI.setbt_click");
            Assert.Contains("| 游客 | ID:" + Player.ID + " | ON", Line(game, "SettingUI"));
            // the sound slider drives the music and the music slider the sounds
            game.Do("set SoundSlider 0.2");
            game.Do("press SettingUI.OnSoundSliderValueChange");
            game.Do("set MusicSlider 0.7");
            game.Do("press SettingUI.OnMusicSliderValueChange");
            Assert.Equal(0.2f, DataManager.instance.GetComponent<AudioSource>().volume);
            // The tip switch flips from ON to OFF.
            game.Do("press SettingUI.OnBtnClick clokBtn");
            Assert.EndsWith("| OFF", Line(game, "SettingUI"));

            Assert.DoesNotContain("免责申明", game.Screen);
            game.Do("press SettingUI.OnBtnClick aboutusBtn");
            Assert.Contains("免责申明", game.Screen);
            game.Do("press SettingUI.OnBtnClick btn_close_us");
            Assert.DoesNotContain("免责申明", game.Screen);

            int calls = Game.Phone.MoreGameCalls;
            game.Do("press SettingUI.moreGame");
            Assert.Equal(calls + 1, Game.Phone.MoreGameCalls);
            game.Do("press SettingUI.OnBtnClick returnBtn");

            // The next start of the same device reads the saved volumes, sliders and tip setting
            // back.
            using (Game again = OnMain(game.Restart()))
            {
                Assert.Equal(0.2f, DataManager.instance.GetComponent<AudioSource>().volume);
                again.Do("press MainUI.setbt_click");
                SettingUI settings = again.Find<SettingUI>();
                Assert.Equal(new[] { 0.2f, 0.7f }, new[] { settings.SoundSlider.value, settings.MusicSlider.value });
                Assert.EndsWith("| OFF", Line(again, "SettingUI"));
            }
        }
    }

    [Fact]
    public void InvitationCodeIsSentAndItsGiftShownAndGranted()
    {
        using (Game game = new Game("menus-code"))
        {
            Game.Server.AddInvitationCode("MENUS-GIFT", 502);
            game.Do("press LoginUI.OnTouristBtClick");
            game.Do("press LucydrawUI.ShowGetGift");
            // An empty code does nothing: the press leaves the screen unchanged.
            string screen = game.Do("set CodeInput");
            Assert.Equal(screen, game.Do("press LucydrawUI.getCodeGift"));

            game.Do("set CodeInput NO-SUCH-CODE");
            game.Do("press LucydrawUI.getCodeGift");
            Assert.Contains("[Alert_yesUI] | 知道了 | 您的兑换码输入错误或者已经过期，小羊找不到你的礼物啦！", game.Screen);
            game.Do("click yesBt");

            game.Do("set CodeInput MENUS-GIFT");
            game.Do("press LucydrawUI.getCodeGift");
            Assert.Equal("[GetGiftUI] | 恭喜获得 | 领取 | X100 | X5 | X2 | X1", Line(game, "GetGiftUI"));
            // a prop with an instant attribute (a cart of 1000 pumpkins) turns into what it holds
            game.Do("press GetGiftUI.OnGetBtnClick");
            // 3100 = 2000 + 100 + the cart's 1000, 205 = 200 + 5, and two of prop 192001 are held.
            Assert.Equal(new[] { 3100, 205, 2, 0 }, Totals(192001, 151001));
            Assert.Equal("[MainTop] | 25 | 3100 | 205", Line(game, "MainTop"));
        }
    }

    [Fact]
    public void SynthesisIsRefusedWhenTheServerHoldsTooFewPieces()
    {
        using (Game game = OnMain("menus-fragments-few"))
        {
            // a full set on the device only
            Player.fragment = new[] { new player_fragment { id = 2, num = 5 } };
            game.Do("press MainUI.fragmentbt_click");
            Assert.Contains("[Alert_yesUI] | 知道了 | 提示 | 合成失败", game.Do("press FragmentItem#1.OnCompoundsBtnClick"));
            Assert.Equal((0, 5), (Player.getPropNumFromID(184001), DataManager.instance.getFragmentNum(2)));
        }
    }

    [Fact]
    public void ANewPlayerIsShownTheGuideOnDressUpFriendsAndRunProps()
    {
        using (Game game = OnMain("menus-guides"))
        {
            // A new player's dress-up screen points the guide finger at upBtn; tapping it records
            // the guide as seen.
            Assert.Contains("(finger) upBtn", game.Do("press MainUI.mybt_click"));
            game.Do("click upBtn");
            Assert.Equal(1, Player.New_dressUI);
            game.Do("press DressUI.OnBackBtnClick");
            // The friends screen's guide points at addBtn, and starting a run points it at
            // Button#2.
            Assert.Contains("(finger) addBtn", game.Do("press MainUI.friendsbt_click"));
            game.Do("press FriendUI.OnBackBtnClick");
            game.Do("press MainUI.main_inGamebt_click");
            Assert.Contains("(finger) Button#2", game.Do("press CheckpointUI.checkpoint_inGamebt_click"));
        }
    }
}
