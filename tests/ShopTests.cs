/*
 * Exercises the in-app store and its inbox: tab contents and prices, unpaid and paid purchases,
 * the one-time first-pay bundle, inbox claims into the inventory, and rewarded videos for stamina.
 * OpenShop marks the next purchase as unpaid before each start. A purchase therefore pays out only
 * after a test sets the flag to true itself. The video result is set the same way and put back to
 * Finished in a finally block. Asserts read both the screen dump and the save and inventory
 * objects directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.Advertisements;
using Xunit;
using CydaFen;

public class ShopTests
{
    /// <summary>A first start (PlayerHome, 9 coins), the shop opened from the HUD.</summary>
    static string OpenShop(string prefs = null)
    {
        // The flag is set before the start, so no purchase in a test is paid unless that test
        // turns it on.
        Sdkbox.IAP.SetNextPurchasePaidForTest(false);
        Host.Start(prefs ?? TempPrefs.New());
        Host.Run("tap btnShop");
        Host.Run("wait 1");
        return Host.Run("screen");
    }

    static int Count(string text, string part)
    {
        // The part is escaped, so quotes and dots in it match literally; the result is the number
        // of non-overlapping matches.
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void ShopOpensOnEachTabWithItsPacksAndPrices()
    {
        string coin = OpenShop();
        Assert.Contains("coinContent", coin);
        // The coin tab has eight packs, each priced at USD 0.99.
        Assert.Equal(8, Count(coin, "Cost \"USD 0.99\""));
        Assert.Contains("Amount \"25 Coins\"", coin);
        Assert.Contains("Amount \"2500 Coins\"", coin);

        Host.Run("tap Material");
        string material = Host.Run("screen");
        Assert.DoesNotContain("coinContent", material);
        Assert.Contains("PackName \"Pine Log\"", material);
        // Each pack once: the packs are built on one store answer only.
        Assert.Equal(5, Count(material, "Price \"USD 0.99\""));

        Host.Run("tap Weapon");
        Assert.Contains("PackName \"Survivor Weapon Pack\"", Host.Run("screen"));
        Host.Run("tap Food");
        Assert.Contains("PackName \"Water Pack\"", Host.Run("screen"));
        Host.Run("tap Vehicle");
        Assert.Contains("PackName \"Gasoline Pack\"", Host.Run("screen"));
        Host.Run("tap FirstPay");
        string firstPay = Host.Run("screen");
        // The first-pay bundle shows five sample items, one of them the basic backpack.
        Assert.Equal(5, Count(firstPay, "SampleItem(Clone)"));
        Assert.Contains("Icon <BasicBackpack>", firstPay);
    }

    [Fact]
    public void UnpaidPurchasesGiveNothing()
    {
        OpenShop();
        string log = Host.Run("tap CoinPack1") + Host.Run("wait 1");
        Host.Run("tap Material");
        log += Host.Run("tap \"Pine Log\"/btnBuy") + Host.Run("wait 1");
        Host.Run("tap FirstPay");
        log += Host.Run("tap btnTake") + Host.Run("wait 1");
        // Each of the three unpaid purchases (a coin pack, a material pack and the first-pay
        // bundle) logs one failure.
        Assert.Equal(3, Count(log, "purchase failed : payment not completed"));
        // Coins stay at the first start's 9, and neither the inbox nor the first-pay flag changes.
        Assert.Contains("coinValue \"9\"", Host.Run("screen"));
        Assert.Equal(9, PlayerSave.Ins.GetPlayerCoin().Get<int>());
        Assert.Empty(PlayerSave.Ins.GetListInboxItems());
        Assert.False(PlayerSave.Ins.IsFirstPayCompleted());
    }

    [Fact]
    public void PaidCoinPackAddsItsCoins()
    {
        OpenShop();
        // Only the next purchase is paid, so the coin pack tapped below is the one that pays out.
        Sdkbox.IAP.SetNextPurchasePaidForTest(true);
        Host.Run("tap CoinPack1");
        Host.Run("wait 1");
        // The result is 34 coins: the 9 from the start plus the 25 of the first coin pack, seen
        // both on screen and in the save.
        Assert.Contains("coinValue \"34\"", Host.Run("screen"));
        Assert.Equal(34, PlayerSave.Ins.GetPlayerCoin().Get<int>());
    }

    [Fact]
    public void PaidFirstPayGoesToTheInboxAndIsSoldOutAfterwards()
    {
        string prefs = TempPrefs.New();
        // The prefs path is kept so the second OpenShop below continues this save.
        OpenShop(prefs);
        Host.Run("tap FirstPay");
        Sdkbox.IAP.SetNextPurchasePaidForTest(true);
        Host.Run("tap btnTake");
        Host.Run("wait 1");
        string inbox = Host.Run("screen");
        Assert.Contains("inboxContentTF", inbox);
        Assert.Contains("Name \"Basic Backpack\"", inbox);
        // The bundle's five items go to the inbox instead of the inventory, and the FirstPay tab
        // button is disabled.
        Assert.Contains("FirstPay [button off]", inbox);
        Assert.Equal(5, PlayerSave.Ins.GetListInboxItems().Count);
        Host.Run("quit");

        // On the restarted save, the tab stays disabled and the inbox still holds the same five
        // items.
        string again = OpenShop(prefs);
        Assert.Contains("FirstPay [button off]", again);
        Assert.Equal(5, PlayerSave.Ins.GetListInboxItems().Count);
    }

    [Fact]
    public void InboxItemIsClaimedIntoTheInventoryAndWhatDoesNotFitStays()
    {
        OpenShop();
        // The pack is put in the inbox directly through the save, without a purchase.
        PlayerSave.Ins.SendToInbox(new List<ResourcePack> { new ResourcePack(ObjID.PineLog, 5) });
        Host.Run("tap inboxBtn");
        Assert.Contains("Amount \"x 5\"", Host.Run("screen"));
        Host.Run("tap btnTake");
        Host.Run("wait 1");
        Assert.DoesNotContain("Amount \"x 5\"", Host.Run("screen"));
        Assert.Empty(PlayerSave.Ins.GetListInboxItems());
        Assert.Equal(5, InventoryCrl.Ins.GetCountFor(ObjID.PineLog));

        // The 100000 logs cannot all fit, so take moves what it can and leaves the rest as a
        // single inbox item.
        PlayerSave.Ins.SendToInbox(new List<ResourcePack> { new ResourcePack(ObjID.PineLog, 100000) });
        Host.Run("tap inboxBtn");
        Host.Run("tap btnTake");
        Host.Run("wait 1");
        List<InboxItemSave> left = PlayerSave.Ins.GetListInboxItems();
        Assert.Single(left);
        int kept = InventoryCrl.Ins.GetCountFor(ObjID.PineLog);
        // Nothing is lost: the 100005 logs sent in total equal the count held in the inventory
        // plus the amount left in the inbox.
        Assert.Equal(100005 - kept, left[0].amount.Get<int>());
        Assert.Contains("Amount \"x " + left[0].amount.Get<int>() + "\"", Host.Run("screen"));
    }

    /// <summary>A later start (WorldMap) with this much stamina and this many videos watched today.</summary>
    static void StartOnWorldMap(int stamina, int watchedToday, int day)
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        Host.Run("quit");
        Host.Start(prefs);
        // Stamina and the video counters are overwritten after the second start, so the world map
        // runs with these values.
        PlayerSave.Ins.SetCurrentEnergy(stamina);
        PlayerSave.Ins.GetVideoViewedDay().Set(day);
        PlayerSave.Ins.GetVideoViewed().Set(watchedToday);
    }

    [Fact]
    public void WatchedVideoGivesStaminaUntilTheDailyCap()
    {
        int cap = Config.maxVideoViewPerDay.Get<int>();
        // The day is today's, written as year times 1000 plus the day of the year, so the count of
        // cap minus one stands and exactly one more video is allowed.
        StartOnWorldMap(50, cap - 1, System.DateTime.Now.Year * 1000 + Utils.GetCurrentDayOfYear());
        Host.Run("tap Church");
        Host.Run("tap btnWatchVideo");
        Host.Run("wait 6");
        // Stamina goes from 50 to 65, so one watched video gives 15.
        Assert.Equal(65, PlayerSave.Ins.GetCurrentEnergy());
        Assert.Equal(cap, PlayerSave.Ins.GetVideoViewed().Get<int>());
        Host.Run("tap Church");
        string screen = Host.Run("screen");
        Assert.Contains("MapInfoView", screen);
        // At the cap, the location's info view opens without its watch-video button.
        Assert.DoesNotContain("btnWatchVideo", screen);
    }

    [Fact]
    public void SkippedVideoGivesNothingAndANewDayResetsTheCount()
    {
        int cap = Config.maxVideoViewPerDay.Get<int>();
        // This day value does not match today's, so opening the location resets the count to 0, as
        // the next assert checks.
        StartOnWorldMap(50, cap, Utils.GetCurrentDayOfYear() % 365 + 1);
        Host.Run("tap Church");
        Assert.Equal(0, PlayerSave.Ins.GetVideoViewed().Get<int>());
        // A skipped video gives no stamina and does not raise the count; the finally block puts
        // the result back to Finished for later tests.
        Advertisement.ResultForTest = ShowResult.Skipped;
        try
        {
            Host.Run("tap btnWatchVideo");
            Host.Run("wait 6");
        }
        finally { Advertisement.ResultForTest = ShowResult.Finished; }
        Assert.Equal(50, PlayerSave.Ins.GetCurrentEnergy());
        Assert.Equal(0, PlayerSave.Ins.GetVideoViewed().Get<int>());
    }
}
