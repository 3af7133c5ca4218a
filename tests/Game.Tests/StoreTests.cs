/*
 * Tests the hint shop, the free hint for a video, delayed calls, the more-games config download
 * and the interstitial shown before a level. A purchase succeeds only when its product id has been
 * marked paid with UnityPurchasing.markPaid, and tip counts are read from both Data.instance and
 * the Tips pref. Shop tests first reach the menu, then slide the shop in with openShop.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    public StoreTests()
    {
        Play.reset();
    }

    static void openShop()
    {
        Play.tap("Shop");
        // 1.2 s lets the shop panel finish sliding in before anything is tapped.
        Host.RunFor(1.2f);
    }

    [Fact]
    public void HintPacksAddTipsOnlyWhenPaid()
    {
        Play.toMenu();
        openShop();
        // With no paid mark, Buy5 leaves the starting 5 tips untouched.
        Play.tap("Buy5");
        Host.RunFor(1.5f);
        Assert.Equal(5, Data.instance.TipNum);

        UnityPurchasing.markPaid("com.egyptianmuseum.buy199");
        UnityPurchasing.markPaid("com.egyptianmuseum.buy199");
        // The second tap comes while the first purchase is still pending, so only 5 tips are added
        // (10). The mark left over lets the next tap add 5 more, reaching 15.
        Play.tap("Buy5");
        Play.tap("Buy5");
        Host.RunFor(2f);
        Assert.Equal(10, Data.instance.TipNum);
        Assert.Equal("10", GameScenes.menu.myStore.numTxt.text);
        Play.tap("Buy5");
        Host.RunFor(1.5f);
        Assert.Equal(15, Data.instance.TipNum);

        // 15 + 13 + 25 gives the 53 that is saved under Tips.
        UnityPurchasing.markPaid("com.egyptianmuseum.buy499");
        Play.tap("Buy13");
        Host.RunFor(1.5f);
        UnityPurchasing.markPaid("com.egyptianmuseum.buy799");
        Play.tap("Buy25");
        Host.RunFor(1.5f);
        Assert.Equal(53, PlayerPrefs.GetInt("Tips"));
    }

    [Fact]
    public void FreeHintForAVideoComesBackAfterItsMinutes()
    {
        Play.toMenu();
        // The free hint depends on the more-games info, so the test waits for it before opening
        // the shop.
        Assert.True(Host.RunUntil(() => Moregames.Instance.hasInfo));
        openShop();
        Button free = GameScenes.menu.myStore.seeAdBtn;
        Assert.True(free.interactable);
        // The video adds one tip (5 to 6) and disables the button. It is still disabled after 30 s
        // and enabled again after 60 s.
        Play.tap("FreeHint");
        Host.Frame(3);
        Assert.Equal(6, Data.instance.TipNum);
        Assert.False(free.interactable);

        Play.tap("ShopBack");
        Host.RunFor(30);
        openShop();
        Assert.False(free.interactable);
        Play.tap("ShopBack");
        Host.RunFor(30);
        openShop();
        Assert.True(free.interactable);
    }

    [Fact]
    public void EachDelayedCallRunsItsOwnCallback()
    {
        List<string> ran = new List<string>();
        // Each call keeps its own callback, and they run in order of delay: "second" at 0.5 s,
        // then "first" at 1 s.
        DelayCall.instance.Call(() => ran.Add("first"), 1);
        DelayCall.instance.Call(() => ran.Add("second"), 0.5f);
        Host.RunFor(1.1f);
        Assert.Equal(new[] { "second", "first" }, ran);
    }

    [Fact]
    public void MoreGamesConfigSetsTheButtonsAndPopsUpOnceARun()
    {
        // A prefs file on disk lets the second reset keep the saved info, as a new run of the game
        // would.
        string prefs = Path.GetTempFileName();
        Play.reset(prefs);
        Play.toMenu();
        MainMenuScene menu = GameScenes.menu;
        // A sprite on button 5 shows that the config and its images have been applied.
        Assert.True(Host.RunUntil(() => menu.allBtn[5].GetComponent<Image>().sprite != null));
        // The raw reply is stored word for word, and freeHTimes is 3 in this reply.
        Assert.Equal(File.ReadAllText(Path.Combine(Play.serverFiles, "AppConfig2017.asp")), PlayerPrefs.GetString("moreGameInfo"));
        Assert.Equal(3, Data.instance.freeHTimes);
        Assert.NotNull(menu.bigBtn.GetComponent<Image>().sprite);
        Assert.Equal("com.example.bigroom", menu.bigBtn.GetComponent<GotoUrl>().id);
        Play.tap("MoreGamesBtn");
        Play.tap("Ad2");
        Assert.Equal("market://details?id=com.example.room2", Host.openedUrls[0]);
        Play.tap("MoreGamesClose");

        // The next run knows the info: the second menu visit shows the popup, the third does not.
        Play.reset(prefs);
        Play.toMenu();
        // In the new run, the first menu visit shows no popup, the second shows it and the third
        // does not.
        Assert.False(GameScenes.menu.moreGame.activeSelf);
        Play.toMenu();
        Assert.True(GameScenes.menu.moreGame.activeSelf);
        Play.tap("MoreGamesClose");
        Play.toMenu();
        Assert.False(GameScenes.menu.moreGame.activeSelf);
    }

    [Fact]
    public void MoreGamesReplyWithoutHashChangesNothing()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // A plain-text reply is served in place of the config. It is still saved, but hasInfo
        // stays false, no GotoUrl is added and the free hint is not offered.
        File.WriteAllText(Path.Combine(folder, "AppConfig2017.asp"), "closed for maintenance");
        Play.proxyTo(folder);
        try
        {
            Play.toMenu();
            Assert.True(Host.RunUntil(() => PlayerPrefs.GetString("moreGameInfo") != string.Empty));
            Assert.False(Moregames.Instance.hasInfo);
            Assert.Null(GameScenes.menu.bigBtn.GetComponent<GotoUrl>());
            Assert.False(Data.instance.canShowFreeH());
        }
        finally
        {
            // Serving is pointed back at the normal files even if an assert fails, so that later
            // tests see the usual config.
            Play.proxyTo(Play.serverFiles);
        }
    }

    [Fact]
    public void InterstitialShowsBeforeTheLevelLoads()
    {
        List<string> seen = new List<string>();
        // Each interstitial event is logged with the scene active at that moment, which proves the
        // ad closed while the loading scene was still showing.
        admob.Admob.Instance().interstitialEventHandler += (e, msg) => seen.Add(e + " " + Host.activeScene);
        Play.toMenu();
        Play.playLevel();
        Assert.True(Host.RunUntil(() => Host.activeScene == "Level01"));
        Assert.Contains("onAdClosed LoadingScene_UGUI", seen);
    }
}
