/*
 * Drives the boot scene, main menu, level select and loading flow through the test host, checking
 * saved player prefs, panel positions and the active scene. Each test starts from Play.reset,
 * reaches the menu through Boot or Play.toMenu, taps named buttons, and advances simulated time
 * with Host.RunFor or Host.RunUntil so that slides and scene loads finish before anything is
 * asserted. The swipe, startLevel and backToMenu helpers act on the same shared host state, so the
 * order of calls inside a test follows the path a player would take.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    public MenuTests()
    {
        // xUnit builds a new instance for every test, so this reset runs before each one and no
        // test sees prefs or host state left by another.
        Play.reset();
    }

    [Fact]
    public void BootWritesFirstRunPrefsFillsTheBarAndOpensTheMenu()
    {
        Host.LoadScene("Boot");
        // The bar is taken right after Boot loads, before any time passes, so the same slider can
        // be checked once the menu scene is active.
        UnityEngine.UI.Slider bar = GameScenes.slider;
        Assert.True(Host.RunUntil(() => Host.activeScene == "MainUI_UGUI"));
        Assert.Equal(1f, bar.value);
        // These are the first-run defaults: the Init flag, current and highest level both 1, and
        // five tips.
        Assert.Equal(1, PlayerPrefs.GetInt("Init"));
        Assert.Equal(1, PlayerPrefs.GetInt("curLvl"));
        Assert.Equal(1, PlayerPrefs.GetInt("maxLvl"));
        Assert.Equal(5, PlayerPrefs.GetInt("Tips"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MenuPanelsSlideAndIgnoreTapsWhileSliding()
    {
        Play.toMenu();
        MainMenuScene menu = GameScenes.menu;
        // This is the off-screen x where parked panels wait: screen width plus 300, so 1580 on a
        // 1280-wide screen.
        float outPos = Screen.width + 300;
        Play.tap("Play");
        Host.RunFor(0.5f);
        // Shop is tapped only 0.5 s into the Play slide, while the panels are still moving. The
        // asserts after another second show the tap was ignored: level select is at 0, the title
        // has been pushed to -outPos and the shop is still parked at outPos.
        Play.tap("Shop");
        Host.RunFor(1f);
        Assert.Equal(0, menu.levelscene.localPosition.x, 3);
        Assert.Equal(-outPos, menu.mainTitle.localPosition.x, 3);
        Assert.Equal(outPos, menu.shopping.localPosition.x, 3);
        // While level select is shown, its component is on and the main camera is off.
        Assert.True(menu.selectScenen.enabled);
        Assert.False(menu.mainCamera.enabled);

        Play.tap("LevelBack");
        // 1.2 s is enough for a full slide to finish, so each following assert sees the panel at
        // rest.
        Host.RunFor(1.2f);
        Assert.Equal(0, menu.mainTitle.localPosition.x, 3);
        Assert.True(menu.mainCamera.enabled);
        Play.tap("Shop");
        Host.RunFor(1.2f);
        Assert.Equal(0, menu.shopping.localPosition.x, 3);
        Play.tap("ShopBack");
        Host.RunFor(1.2f);
        Assert.Equal(outPos, menu.shopping.localPosition.x, 3);

        Play.tap("MoreGamesBtn");
        // The popup is checked with no time run, so it opens and closes at once rather than
        // sliding.
        Assert.True(menu.moreGame.activeSelf);
        Play.tap("MoreGamesClose");
        Assert.False(menu.moreGame.activeSelf);
    }

    /// <summary>
    /// Presses the centred level item and drags it dx pixels in ten equal moves (-200 gives -20,
    /// -40 ... -200), releases, then allows 0.6 s for the list to snap. Negative dx moves on to
    /// higher ids, as two swipes take the centred id from 1 to 3.
    /// </summary>
    static void swipe(float dx)
    {
        GameObject item = Play.centred().gameObject;
        Vector2 from = item.transform.position;
        Host.Press(item);
        for (int i = 1; i <= 10; i++)
        {
            Host.Move(from + new Vector2(dx * i / 10, 0));
        }
        Host.Release();
        Host.RunFor(0.6f);
    }

    [Fact]
    public void LevelSelectOpensUnlockedLevelsOnly()
    {
        // Set before the menu loads so that it reads maxLvl 2: levels 1 and 2 are open and level 3
        // is locked.
        PlayerPrefs.SetInt("Init", 1);
        PlayerPrefs.SetInt("maxLvl", 2);
        PlayerPrefs.SetInt("curLvl", 1);
        Play.toMenu();
        Play.tap("Play");
        Host.RunFor(1.2f);
        Assert.Equal(1, Play.centred().id);
        Assert.True(Play.centred().playBtn.activeSelf);

        swipe(-200);
        swipe(-200);
        LevelItem locked = Play.centred();
        Assert.Equal(3, locked.id);
        Assert.False(locked.playBtn.activeSelf);
        // The hidden button is tapped anyway, and the menu scene must stay active.
        Host.Tap(locked.playBtn);
        Assert.Equal("MainUI_UGUI", Host.activeScene);

        swipe(200);
        LevelItem open = Play.centred();
        Assert.Equal(2, open.id);
        // Opening level 2 moves to the loading scene and stores 2 as curLvl.
        Host.Tap(open.playBtn);
        Assert.Equal("LoadingScene_UGUI", Host.activeScene);
        Assert.Equal(2, PlayerPrefs.GetInt("curLvl"));
    }

    [Fact]
    public void ReplayDropsTheLevelSave()
    {
        Play.toMenu();
        // A save for level 1 is placed here; the tests only check whether the key is present.
        PlayerPrefs.SetString("level1", "1|1|0");
        Play.tap("Play");
        Host.RunFor(1.2f);
        Host.Tap(Play.centred().replayBtn);
        Assert.True(GameScenes.menu.selectScenen.replayWin.activeSelf);
        // Cancel closes the popup and keeps the save, while ReplayOk deletes it and starts
        // loading.
        Play.tap("ReplayCancel");
        Assert.False(GameScenes.menu.selectScenen.replayWin.activeSelf);
        Assert.True(PlayerPrefs.HasKey("level1"));

        Host.Tap(Play.centred().replayBtn);
        Play.tap("ReplayOk");
        Assert.False(PlayerPrefs.HasKey("level1"));
        Assert.Equal("LoadingScene_UGUI", Host.activeScene);
    }

    [Fact]
    public void LoadingWithNoAdLoadsTheLevelAfterTheBar()
    {
        // Ad loading is made to fail, and the loading scene must still reach Level01 with the bar
        // full.
        admob.Admob.Instance().setLoadFails(true);
        Play.toMenu();
        Play.playLevel();
        UnityEngine.UI.Slider bar = GameScenes.slider;
        Assert.True(Host.RunUntil(() => Host.activeScene == "Level01"));
        Assert.Equal(1f, bar.value);
    }

    // From the menu into level 1 as the player goes; true when GameUI's rate-us popup shows.
    static bool startLevel(Level level)
    {
        Play.playLevel();
        Assert.True(Host.RunUntil(() => Host.activeScene == "Level01"));
        // One extra frame lets the level's start code decide about the popup before it is read.
        Host.Frame();
        return level.ui.rateus.activeSelf;
    }

    // The level's menu button, then the menu settles.
    static void backToMenu(Level level)
    {
        level.tap("Menu");
        Assert.True(Host.RunUntil(() => Host.activeScene == "MainUI_UGUI"));
        Host.RunFor(0.5f);
    }

    [Fact]
    public void RateUsOpensTheStoreOnce()
    {
        // The returned Level is the object that startLevel and backToMenu read from and tap.
        Level level = Level.register(1, l => { });
        Play.toMenu();
        // GameUI asks on the second level start; once rated it never asks again.
        Assert.False(startLevel(level));
        backToMenu(level);
        Assert.True(startLevel(level));
        level.tap("RateOk");
        // RateOk opens exactly one store URL and records hasRate as 1.
        Assert.Equal("market://details?id=com.pelvinix.egyptianmuseum", Assert.Single(Host.openedUrls));
        Assert.Equal(1, PlayerPrefs.GetInt("hasRate"));
        // Two more level starts after rating never show the popup.
        for (int i = 0; i < 2; i++)
        {
            backToMenu(level);
            Assert.False(startLevel(level));
        }
        backToMenu(level);
        // The menu's own RateUs button still opens the store after rating, which brings the total
        // to two URLs.
        Play.tap("RateUs");
        Assert.Equal(2, Host.openedUrls.Count);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MenuCameraTurnsWithADragWithinItsLimits()
    {
        Play.toMenu();
        Transform cam = Camera.main.transform;
        // The drag covers 120 moves of 200 px, far past the turn limit, so the yaw must settle
        // inside 5 to 20.01 degrees. The 0.01 leaves room for float rounding at the limit.
        Host.Press(new Vector2(600, 300));
        for (int i = 1; i <= 120; i++)
        {
            Host.Move(new Vector2(600 + i * 200, 300));
        }
        Host.Release();
        float yaw = cam.eulerAngles.y;
        Assert.InRange(yaw, 5f, 20.01f);
    }
}
