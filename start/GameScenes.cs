// The host's part of the build: what the boot, menu and loading scene files hold, made in code,
// with the field values and button wiring the scenes give. Screen-space UI sits in pixels.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameScenes
{
    public static readonly string[] list = { "Boot", "MainUI_UGUI", "LoadingScene_UGUI", "Level01", "Level02", "Level03", "Level04", "Level05", "Level06", "Level07" };

    // The objects of the scene last built, for the start program and the tests.
    public static Slider slider;
    public static MainMenuScene menu;
    public static Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

    public static void register()
    {
        Host.Scenes(list);
        Host.Scene("Boot", boot);
        Host.Scene("MainUI_UGUI", mainMenu);
        Host.Scene("LoadingScene_UGUI", loading);
    }

    public static GameObject node(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        return node(name, parent, x, y).AddComponent<T>();
    }

    public static GameObject button(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        GameObject go = node(name, parent, x, y);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        buttons[name] = go;
        return go;
    }

    public static Camera camera(string name = "Main Camera")
    {
        GameObject go = new GameObject(name);
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        for (int i = 0; i < 3; i++)
        {
            go.AddComponent<AudioSource>();
        }
        return cam;
    }

    public static Transform canvas()
    {
        add<EventSystem>("EventSystem", null);
        return node("Canvas", null, Screen.width / 2, Screen.height / 2).transform;
    }

    static Slider bar(Transform parent)
    {
        slider = add<Slider>("Slider", parent, 0, -200);
        return slider;
    }

    static void boot()
    {
        bar(canvas()).gameObject.AddComponent<StartLoadingScene>().slider = slider;
    }

    static void loading()
    {
        camera();
        bar(canvas()).gameObject.AddComponent<LoadingScene>().slider = slider;
    }

    static void mainMenu()
    {
        buttons.Clear();
        MainCamera look = camera().gameObject.AddComponent<MainCamera>();
        look.leftRot = 20;
        look.rightRot = 20;
        look.upRot = 10;
        look.downRot = 10;
        Transform ui = canvas();
        menu = add<MainMenuScene>("MainMenu", ui);
        menu.mainCamera = look;

        menu.mainTitle = node("MainTitle", ui).transform;
        button("Play", menu.mainTitle, 0, 0, menu.gotoPlayGame);
        button("Shop", menu.mainTitle, 0, -120, menu.gotoShop);
        button("RateUs", menu.mainTitle, 0, -240, menu.gotoRateMe);
        menu.moreGameBtn = button("MoreGamesBtn", ui, 560, 300, menu.onShowMoreGames);

        menu.shopping = node("Shopping", ui).transform;
        menu.myStore = menu.shopping.gameObject.AddComponent<MyStore>();
        menu.myStore.isUI = true;
        menu.myStore.numTxt = add<Text>("TipNum", menu.shopping, 0, 200);
        menu.myStore.seeAdBtn = button("FreeHint", menu.shopping, 0, -300, menu.myStore.onBuyItem4).GetComponent<Button>();
        button("Buy5", menu.shopping, -300, 0, menu.myStore.onBuyItem1);
        button("Buy13", menu.shopping, 0, 0, menu.myStore.onBuyItem2);
        button("Buy25", menu.shopping, 300, 0, menu.myStore.onBuyItem3);
        button("ShopBack", menu.shopping, -560, 300, menu.hideShop);

        menu.levelscene = node("LevelScene", ui).transform;
        button("LevelBack", menu.levelscene, -560, 300, menu.hidePlayGame);
        SelectLevelScene select = add<SelectLevelScene>("Levels", menu.levelscene);
        menu.selectScenen = select;
        select.lvlSprite = new Sprite[7];
        for (int i = 0; i < 7; i++)
        {
            select.lvlSprite[i] = new Sprite { name = "level" + (i + 1) };
        }
        select.replayWin = node("ReplayWin", menu.levelscene).gameObject;
        button("ReplayOk", select.replayWin.transform, -100, 0, select.rePlayTheLevel);
        button("ReplayCancel", select.replayWin.transform, 100, 0, select.cancelRePlay);
        select.prefab = levelPrefab();

        menu.moreGame = node("MoreGames", ui);
        button("MoreGamesClose", menu.moreGame.transform, 560, 300, menu.onHideMoreGames);
        menu.bigBtn = moreGameButton("BigAd", 0, 150);
        menu.allBtn = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            menu.allBtn[i] = moreGameButton("Ad" + i, i * 200 - 500, -150);
        }
    }

    static GameObject moreGameButton(string name, float x, float y)
    {
        GameObject go = null;
        go = button(name, menu.moreGame.transform, x, y, () => menu.onClick(go));
        return go;
    }

    static GameObject levelPrefab()
    {
        GameObject go = Host.Prefab("LevelItem");
        go.AddComponent<Image>();
        LevelItem item = go.AddComponent<LevelItem>();
        item.locked = node("Locked", go.transform);
        item.lvlImage = add<Image>("Image", go.transform);
        item.info = add<Text>("Info", go.transform, 0, 200);
        item.playBtn = node("PlayBtn", go.transform, 0, -150);
        item.playBtn.AddComponent<Image>();
        item.replayBtn = node("ReplayBtn", go.transform, 150, -150);
        item.replayBtn.AddComponent<Image>();
        return go;
    }
}
