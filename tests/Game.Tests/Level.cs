using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A Level0N scene as its scene file holds it, built in code: the frame every level has (camera with
// three sound sources, GameManager, GameUI with its popups, Inventory with five slots, event
// system, the start viewpoint) and what a test adds to it. The start camera stands at the origin
// looking along +z.
class Level
{
    public int number;
    public GameManager manager;
    public GameUI ui;
    public Inventory inventory;
    public CameraMoveByClick start;
    public Transform clickCont;
    public readonly List<ActionItem> steps = new List<ActionItem>();
    public readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

    // Registers the scene with the items `fill` adds, for the game to load.
    public static Level register(int number, Action<Level> fill)
    {
        Level level = new Level { number = number };
        Host.Scene("Level0" + number, () => level.build(fill));
        return level;
    }

    // Registers the scene, loads it, and waits until input is open.
    public static Level load(int number, Action<Level> fill)
    {
        Level level = register(number, fill);
        Host.LoadScene("Level0" + number);
        Host.Frame();
        Host.RunUntil(() => !level.manager.allCanNotTouch, 120);
        return level;
    }

    public static GameObject node(string name, Transform parent, Vector3 position)
    {
        GameObject go = GameScenes.node(name, parent);
        go.transform.position = position;
        return go;
    }

    GameObject button(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        GameObject go = GameScenes.button(name, parent, 0, 0, onClick);
        buttons[name] = go;
        return go;
    }

    void build(Action<Level> fill)
    {
        GameScenes.camera();
        Transform canvas = GameScenes.canvas();
        manager = GameScenes.add<GameManager>("GameManager", null);
        manager.allAction = manager.gameObject.AddComponent<ActionItemData>();
        manager.allAction.level = number;
        manager.hintBtn = button("Hint", canvas, null);
        manager.backBtn = button("Back", canvas, null);
        manager.resetBtn = button("Reset", canvas, null);
        manager.clickPrefab = Host.Prefab("Click");
        clickCont = manager.clickCont = GameScenes.node("Clicks", canvas).transform;
        manager.num0 = GameScenes.add<Image>("Num0", canvas);
        manager.num1 = GameScenes.add<Image>("Num1", canvas);
        manager.allNumImage = new Sprite[10];
        start = viewpoint("Start", new Vector3(0, 0, -5), Vector3.zero, Vector3.forward);
        manager.startPos = start;

        ui = GameScenes.add<GameUI>("GameUI", canvas);
        ui.passGame = GameScenes.node("PassGame", canvas);
        button("PassOk", ui.passGame.transform, ui.onPassOk);
        button("PassCancel", ui.passGame.transform, ui.onPassCancel);
        ui.shooping = GameScenes.node("Shop", canvas);
        MyStore store = ui.shooping.AddComponent<MyStore>();
        store.seeAdBtn = button("FreeHint", ui.shooping.transform, store.onBuyItem4).GetComponent<Button>();
        button("ShopClose", ui.shooping.transform, store.onClose);
        ui.rateus = GameScenes.node("RateUs", canvas);
        button("RateOk", ui.rateus.transform, ui.onRateOk);
        ui.menuBtn = button("Menu", canvas, null);

        inventory = GameScenes.add<Inventory>("Inventory", canvas);
        inventory.uiCamera = GameScenes.add<Camera>("UICamera", null);
        inventory.uiCamera.transform.position = new Vector3(0, 100, 0);
        inventory.winCamera = GameScenes.add<Camera>("WinCamera", null);
        inventory.allItem = new Item[5];
        for (int i = 0; i < 5; i++)
        {
            Item item = GameScenes.add<Item>("Slot" + i, inventory.transform, i * 100, -300);
            item.showImage = GameScenes.add<Image>("Show", item.transform);
            item.selectImage = GameScenes.add<Image>("Select", item.transform);
            item.num = GameScenes.add<Text>("Num", item.transform);
            item.gameObject.AddComponent<Button>().onClick.AddListener(item.onItemSelect);
            inventory.allItem[i] = item;
        }

        fill(this);
        manager.allAction.allStep = steps.ToArray();
    }

    // A viewpoint: a clickable box at `at`; its camera stands at `eye` looking at `look`.
    public CameraMoveByClick viewpoint(string name, Vector3 at, Vector3 eye, Vector3 look)
    {
        CameraMoveByClick point = node(name, null, at).AddComponent<CameraMoveByClick>();
        point.gameObject.AddComponent<BoxCollider>();
        point.cameraPos = node(name + "Camera", null, eye).transform;
        point.cameraPos.LookAt(look);
        return point;
    }

    // An item with a unit box collider at `at`, seen from viewpoint `view` (null: no viewpoint),
    // reached by the path `id`; a step of the level unless step is false.
    public T item<T>(string name, CameraMoveByClick view, Vector3 at, string id = "0", bool step = true) where T : ActionItem
    {
        GameObject go = node(name, null, at);
        go.AddComponent<BoxCollider>();
        T it = go.AddComponent<T>();
        it.id = id;
        if (view != null)
        {
            view.actionItems.Add(it);
        }
        if (step)
        {
            steps.Add(it);
        }
        return it;
    }

    public static Vector2 screen(Component c)
    {
        return Camera.main.WorldToScreenPoint(c.transform.position);
    }

    // A player's short tap on a scene object, then the frames of its reply.
    public static void tap(Component c, float wait = 0)
    {
        Host.Tap(screen(c));
        Host.RunFor(wait);
    }

    public void tap(string button, float wait = 0)
    {
        Host.Tap(buttons[button]);
        Host.RunFor(wait);
    }

    public string save()
    {
        return PlayerPrefs.GetString("level" + number);
    }

    // The hint marker, when it shows.
    public GameObject marker()
    {
        foreach (Transform t in clickCont)
        {
            if (t.gameObject.activeSelf)
            {
                return t.gameObject;
            }
        }
        return null;
    }
}
