/*
 * These tests drive a Game through text commands ("press Type.Method", "click name", "wait n") and
 * read the screen back as a pipe-separated string, checking the static Player fields after each
 * step. Each test starts its own device on the main screen through OnMainScreen and disposes the
 * Game at the end. They cover buying with pumpkins and tomatoes, the alerts for a shortfall,
 * real-money bills through the static Game.Phone, the first-purchase gift, dress-up and level-ups,
 * map unlocks, and daily gifts. Setting Game.Phone.Paid to true lets every later bill in that test
 * succeed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Shop, dress-up, level select and the run's props (issue 6, second half).</summary>
public class ShopTests
{
    /// <summary>A fresh device on the main screen: 25 energy, 2000 pumpkins, 200 tomatoes.</summary>
    static Game OnMainScreen(string device)
    {
        // ToMainScreen returns the same Game, so the call can be chained and the result handed to
        // a using block. Each test passes a different device name.
        return new Game(device).ToMainScreen();
    }

    [Fact]
    public void ShopTabsSellForPumpkinsAndTomatoes()
    {
        using (Game game = OnMainScreen("shop-buy"))
        {
            game.Do("press MainUI.shopbt_click");
            Assert.Contains("大炮 | 开局用大炮把小羊发射出去 | 300", game.Screen);
            // PropItem#n counts rows in the tab that is open now. Here row 1 is the 300-pumpkin
            // cannon, so 2000 - 300 leaves 1700.
            game.Do("press PropItem#1.OnBtnClick");
            Assert.Equal(1700, Player.pumpkin);
            Assert.Equal(1, Player.getPropNumFromID(130001));
            // Once the item is held, its row shows the count held ahead of the price.
            Assert.Contains("大炮 | 开局用大炮把小羊发射出去 | 1 | 300", game.Screen);
            // Row 0 costs 10 tomatoes, so 200 becomes 190.
            game.Do("press PropItem#0.OnBtnClick");
            Assert.Equal(190, Player.tomato);
            Assert.Equal(1, Player.getPropNumFromID(192001));

            game.Do("press ShopUI.OnPreciousTogClick");
            // The treasure tab replaces the prop rows, so the row indexes below refer to this
            // list.
            Assert.Contains("一袋番茄 | 获得60番茄 | RMB:6 | 购买 | 一车南瓜 | 立即获得1000南瓜 | 20", game.Screen);
            Assert.DoesNotContain("大炮", game.Screen);
            // an item with an instant gain gives it instead of going into the bag
            game.Do("press PropItem#1.OnBtnClick");
            Assert.Equal(170, Player.tomato);
            Assert.Equal(2700, Player.pumpkin);
            Assert.Equal(0, Player.getPropNumFromID(151001));
            game.Do("press ShopUI.OnPropTogClick");
            Assert.Contains("大炮", game.Screen);
        }
    }

    [Fact]
    public void TooFewPumpkinsOrTomatoesTakesNothingAndOffersTheShop()
    {
        using (Game game = OnMainScreen("shop-short"))
        {
            game.Do("press MainUI.shopbt_click");
            // 299 is one below the cannon's 300 price. The alert then appears and no pumpkins or
            // props change.
            Player.pumpkin = 299;
            game.Do("press PropItem#1.OnBtnClick");
            Assert.Contains("[Alert_yesUI] | 前往商店 | 提示 | 南瓜不足! | 关闭", game.Screen);
            Assert.Equal(299, Player.pumpkin);
            Assert.Equal(0, Player.getPropNumFromID(130001));
            game.Do("click closeBt");
            Assert.DoesNotContain("Alert_yesUI", game.Screen);

            // 9 is one below the 10-tomato price of row 0.
            Player.tomato = 9;
            game.Do("press PropItem#0.OnBtnClick");
            Assert.Contains("番茄不足!", game.Screen);
            Assert.Equal(9, Player.tomato);
            Assert.Equal(0, Player.getPropNumFromID(192001));
            game.Do("click closeBt");

            // a full bag refuses the item (the price is taken before this check)
            DataManager.instance.AddProp(130001, 99);
            // The pumpkins are refilled so the price check passes and the holding limit, 99 as
            // asserted here, is what refuses the item.
            Player.pumpkin = 2000;
            game.Do("press ShopUI.OnPropTogClick");
            game.Do("press PropItem#1.OnBtnClick");
            Assert.Contains("达到持有上限!", game.Screen);
            Assert.Equal(99, Player.getPropNumFromID(130001));
        }
    }

    [Fact]
    public void RealMoneyGoesToBillingAndGrantsOnlyWhenPaid()
    {
        using (Game game = OnMainScreen("shop-rmb"))
        {
            game.Do("press MainUI.shopbt_click");
            game.Do("press ShopUI.OnPreciousTogClick");
            // Bills are counted before the press rather than assumed to be zero, because
            // Game.Phone is static and earlier tests may have added bills.
            int bills = Game.Phone.Bills.Count;
            // While Paid is false, a bill is recorded with the item's id, code, price and channel,
            // but no tomatoes are granted.
            game.Do("press PropItem#0.OnBtnClick");
            AndroidPayReceipt bill = Game.Phone.Bills.Last();
            Assert.Equal(bills + 1, Game.Phone.Bills.Count);
            Assert.Equal((150001, "ct_150001", 6, "channel_ct"), (bill.propid, bill.pcode, bill.price, bill.channel));
            Assert.Equal(200, Player.tomato);
            // With Paid true the same press succeeds: 200 + 60 = 260. The item is an instant gain,
            // so 150001 never enters the bag.
            Game.Phone.Paid = true;
            game.Do("press PropItem#0.OnBtnClick");
            Assert.Equal(260, Player.tomato);
            Assert.Equal(0, Player.getPropNumFromID(150001));
        }
    }

    [Fact]
    public void TheFirstPurchaseGiftOpensTheShopUntilAPaidPurchaseThenIsClaimedOnce()
    {
        using (Game game = OnMainScreen("shop-first"))
        {
            // shown only: closing grants nothing, taking leads to the shop until a purchase is paid
            Assert.Contains("[GetGiftUI] | 首充奖励 | 立即领取 | X100 | X1 | 购买VIP或充值任意金额即可领取礼包", game.Do("press MainUI.activitiesbt_click"));
            game.Do("press GetGiftUI.CloseBtnClick");
            game.Do("press MainUI.activitiesbt_click");
            // Taking the gift before any paid purchase only opens the shop. Tomatoes stay at 200
            // and 101001 stays at 0.
            game.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Contains("[ShopUI]", game.Screen);
            Assert.Equal((200, 0), (Player.tomato, Player.getPropNumFromID(101001)));
            Game.Phone.Paid = true;
            game.Do("press PropItem#0.OnBtnClick");
            Assert.Equal(260, Player.tomato);
            game.Do("press ShopUI.shopbackbt_click");
            game.Do("press MainUI.activitiesbt_click");
            // After a paid purchase the first press shows the reward and the second claims it: 260
            // + 100 = 360 tomatoes and one 101001. The activities button is then hidden.
            game.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Contains("[GetGiftUI] | 恭喜获得", game.Screen);
            game.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Equal(360, Player.tomato);
            Assert.Equal(1, Player.getPropNumFromID(101001));
            Assert.False(game.Find<MainUI>().activitiesbt.gameObject.activeSelf);
        }
    }

    [Fact]
    public void DressUpEquipsDecoratesAndLevelsUpToTheTop()
    {
        using (Game game = OnMainScreen("shop-dress"))
        {
            game.Do("press MainUI.mybt_click");
            Assert.Contains("LV.1 | 60 | 10% | 10% | 500 | 50", game.Screen);
            ShaunController shaun = game.Find<ShaunController>();
            // an outfit is shown when chosen, worn once bought (tomatoes), and held for a time that counts down
            game.Do("press DressItem#0.ItemOnClick");
            Assert.True(shaun.transform.Find("kaDingChe").gameObject.activeSelf);
            Assert.Contains("卡丁车 | 使用时间:[00ff00]7天[-]", game.Screen);
            Assert.Equal(0, Player.equipment);
            // The kart costs 100 tomatoes, so 200 becomes 100, and it is worn at once.
            game.Do("press DressUI.OnBuyBtnClick");
            Assert.Equal(100, Player.tomato);
            Assert.Equal(101001, Player.equipment);
            // 59 s, or 58 when the phone's clock turned a second between the purchase and the count's start
            string left = @"倒计时:6天23小时59分(\d\d)秒";
            // The regex captures the two-digit seconds of the countdown. After "wait 3" they must
            // have dropped by exactly 3.
            int seconds = int.Parse(Regex.Match(game.Screen, left).Groups[1].Value);
            Assert.InRange(seconds, 58, 59);
            game.Do("wait 3");
            Assert.Equal(seconds - 3, int.Parse(Regex.Match(game.Screen, left).Groups[1].Value));
            // another outfit bought leaves the kart the time it has left (here set to a day)
            player_prop[] held = Player.props;
            // endtime holds whole seconds as a string: DateTime ticks are 100 ns, so Ticks / 10^7
            // gives seconds. The edited array is then written back through Player.props.
            held.Single(p => p.id == 101001).endtime = (DateTime.Now.AddDays(1).Ticks / 10000000).ToString();
            Player.props = held;
            // The 150 added tomatoes cover the second outfit and the decoration. Together with the
            // 100 left, they end at 50 after both buys.
            Player.tomato += 150;
            game.Do("press DressItem#1.ItemOnClick");
            game.Do("press DressUI.OnBuyBtnClick");
            Assert.Equal(102001, Player.equipment);
            Assert.Contains("倒计时:23小时59分", game.Do("press DressItem#0.ItemOnClick"));

            // a decoration is put on the hero
            game.Do("press DressItem#4.ItemOnClick");
            game.Do("press DressUI.OnBuyBtnClick");
            Assert.Equal(50, Player.tomato);
            Assert.Equal(108001, Player.decoration);
            Assert.Contains("[ff0000]已持有[-] | 牛仔帽 | 使用时间:[00ff00]永久[-]", game.Screen);
            Assert.Equal("zs_108001(Clone)", shaun.transform.Find("ZSRoot").GetChild(0).name);
            // Pressing buy again on a decoration already held charges nothing, so tomatoes stay at
            // 50.
            game.Do("press DressUI.OnBuyBtnClick");
            Assert.Equal(50, Player.tomato);

            // One level costs 500 pumpkins: 2000 - 500 = 1500, and the stats row moves to level 2.
            game.Do("press DressUI.OnUpBtnClick");
            Assert.Equal(1500, Player.pumpkin);
            Assert.Equal(2, Player.level);
            Assert.Contains("LV.2 | 70 | 15% | 15% | 1000 | 40", game.Screen);
            Assert.Contains("(tip) [ff0000]消耗500南瓜![-]", game.Screen);
            // The jump from level 2 to the top costs 40 tomatoes (50 to 10), sets level 5 and hp
            // 100, and hides both level buttons.
            game.Do("press DressUI.OnMaxLvBtnClick");
            Assert.Equal(10, Player.tomato);
            Assert.Equal((5, 100), (Player.level, Player.hp));
            Assert.Contains("LV.5 | MAX | MAX | MAX", game.Screen);
            Assert.False(game.Find<DressUI>().upBtn.activeSelf || game.Find<DressUI>().maxLvBtn.activeSelf);
        }
    }

    [Fact]
    public void DressUpLevelsUpOnlyWithEnoughAndOffersTheShop()
    {
        using (Game game = OnMainScreen("shop-dress-short"))
        {
            game.Do("press MainUI.mybt_click");
            // 499 is one below the 500-pumpkin level cost. yesBt then opens the shop and closes
            // the alert.
            Player.pumpkin = 499;
            game.Do("press DressUI.OnUpBtnClick");
            Assert.Contains("[Alert_yesUI] | 前往商店 | 提示 | 南瓜不足!", game.Screen);
            Assert.Equal((1, 499), (Player.level, Player.pumpkin));
            game.Do("click yesBt");
            Assert.Contains("[ShopUI] | 购买 | 挑战券", game.Screen);
            Assert.DoesNotContain("Alert_yesUI", game.Screen);

            game.Do("press ShopUI.shopbackbt_click");
            game.Do("press MainUI.mybt_click");
            // 49 tomatoes is refused for the jump from level 1, and the level and tomatoes stay
            // unchanged.
            Player.tomato = 49;
            game.Do("press DressUI.OnMaxLvBtnClick");
            Assert.Contains("番茄不足!", game.Screen);
            Assert.Equal((1, 49), (Player.level, Player.tomato));
        }
    }

    [Fact]
    public void LevelSelectShowsStarsAndLocksUnlocksWithPumpkinsAndOpensTheRunProps()
    {
        using (Game game = OnMainScreen("shop-maps"))
        {
            game.Do("press MainUI.main_inGamebt_click");
            Assert.Contains("[CheckpointUI] | 农场 | 小羊生活的农场 | 2000 | 公路 | 车来车往的公路", game.Screen);
            CheckPointItem[] maps = game.Find<CheckpointUI>().panelGrid.grid.GetChildList().Select(t => t.GetComponent<CheckPointItem>()).ToArray();
            // Map 1 shows one star and map 2 shows two, and only the second map is locked at the
            // start.
            Assert.Equal(new[] { 1, 2 }, maps.Select(m => m.stars.GetChildList().Count(s => s.gameObject.activeSelf)));
            Assert.Equal(new[] { false, true }, maps.Select(m => m.lockSprite.enabled));
            Assert.Equal("map_1_select", maps[0].checkpoint_Sprite.spriteName);

            // 1999 is one below the 2000 unlock price. havedCheckPoints keeps its comma-led list
            // ",1".
            Player.pumpkin = 1999;
            game.Do("click trigger#1");
            Assert.Contains("南瓜不足!", game.Screen);
            Assert.Equal(",1", Player.havedCheckPoints);
            game.Do("click closeBt");

            Player.pumpkin = 2000;
            // Unlocking spends exactly 2000, leaves 0 pumpkins and appends ",2". The price then
            // leaves the row.
            game.Do("click trigger#1");
            Assert.Equal(0, Player.pumpkin);
            Assert.Equal(",1,2", Player.havedCheckPoints);
            Assert.Contains("公路 | 车来车往的公路", game.Screen);
            Assert.DoesNotContain("2000", game.Screen);
            Assert.False(maps[1].lockSprite.enabled);
            // A second click on the now-open map selects it as the current one.
            game.Do("click trigger#1");
            Assert.Equal(2, Player.currentCheckPoint);
            Assert.Equal("map_2_select", maps[1].checkpoint_Sprite.spriteName);

            // Starting from level select leads to the run's prop screen, not straight into the
            // run.
            game.Do("press CheckpointUI.checkpoint_inGamebt_click");
            Assert.Contains("[fightPropUI] | 购买 | 大炮", game.Screen);
        }
    }

    [Fact]
    public void TheDailyFreeGiftIsTakenOnceADay()
    {
        using (Game game = OnMainScreen("shop-free"))
        {
            game.Do("press MainUI.shopbt_click");
            Assert.Contains("领取 | 每日活力 | 每日免费领取5点活力 | 免费", game.Screen);
            // Row 7 is the free daily gift: energy goes from 25 to 30, and tomatoes stay at 200.
            game.Do("press PropItem#7.OnBtnClick");
            Assert.Equal((30, 200), (Player.energy, Player.tomato));
            // The same day, the row no longer takes presses and energy stays at 30.
            Assert.Contains("takes no taps now", game.Do("press PropItem#7.OnBtnClick"));
            Assert.Equal(30, Player.energy);
        }
    }

    [Fact]
    public void APaidVipIsClaimedOnceADay()
    {
        using (Game game = OnMainScreen("shop-vip"))
        {
            game.Do("press MainUI.shopbt_click");
            game.Do("press ShopUI.OnPreciousTogClick");
            Assert.Contains("购买 | VIP | 每天可领10番茄，共300番茄 | RMB:30", game.Screen);
            Game.Phone.Paid = true;
            // A paid VIP purchase puts one 153001 in the bag and turns the row into a claim
            // button. No tomatoes come with the purchase itself.
            Assert.Contains("领取 | VIP", game.Do("press PropItem#2.OnBtnClick"));
            Assert.Equal((1, 200), (Player.getPropNumFromID(153001), Player.tomato));
            game.Do("press PropItem#2.OnBtnClick");
            // The claim goes through GetGiftUI and adds the daily 10 tomatoes (200 to 210). After
            // that, the row takes no more presses that day.
            game.Do("press GetGiftUI.OnGetBtnClick");
            Assert.Equal(210, Player.tomato);
            Assert.Contains("takes no taps now", game.Do("press PropItem#2.OnBtnClick"));
        }
    }
}
