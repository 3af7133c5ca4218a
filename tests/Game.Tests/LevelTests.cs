/*
 * Loads levels built in code through Level.load callbacks and plays them with taps, presses, drags
 * and simulated time to check the flow around the puzzles: saving and restoring steps, camera
 * moves between viewpoints, the inventory, hints and tips, scene changes and chained conditions.
 * room() builds a shared level 1 with two linked viewpoints, a two-part key and two locks, storing
 * the objects in fields that tests read after loading; other tests build only the items they need.
 * Progress is read from level.save() as '|'-separated flags, such as "0|0" for a fresh room, and
 * from PlayerPrefs keys such as level1 and curLvl.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Set by room()'s callback on every load, so a second room() call replaces them with the
    /// reloaded objects.
    /// </summary>
    CameraMoveByClick shelf, far;
    PickUpItem key, keyPart;
    UseItem door, wrongLock;
    GameObject keyPopup;

    /// <summary>
    /// xUnit makes a new instance per test, so each test starts right after Play.reset.
    /// </summary>
    public LevelTests()
    {
        Play.reset();
    }

    // Start view: a door (uses tool 1) and a lock (tool 2); the shelf view holds a key in two parts.
    Level room()
    {
        return Level.load(1, level =>
        {
            shelf = level.viewpoint("Shelf", new Vector3(0, 0, 5), new Vector3(0, 0, 3), new Vector3(0, 0, 8));
            far = level.viewpoint("Far", new Vector3(3, 0, 8), new Vector3(3, 0, 6), new Vector3(3, 0, 9));
            // start leads only to shelf and shelf to far, so far is not a neighbour of the start
            // view.
            level.start.nextRoad.Add(shelf);
            shelf.nextRoad.Add(far);
            key = level.item<PickUpItem>("Key", shelf, new Vector3(0.5f, 0, 6));
            keyPart = level.item<PickUpItem>("KeyPart", shelf, new Vector3(-0.5f, 0, 6), "0", false);
            // Both parts carry item id 1 and total 2, so together they fill one slot that reads
            // 2/2.
            key.itemid = keyPart.itemid = 1;
            key.totalNum = keyPart.totalNum = 2;
            key.Item = new Sprite();
            keyPopup = Level.node("KeyPopup", null, new Vector3(0, 50, 0));
            // Tapping the filled slot shows this popup, which sits far above the room.
            key.itemShow = keyPopup;
            keyPopup.AddComponent<ActionItem>().id = "0";
            door = level.item<UseItem>("Door", level.start, new Vector3(-2, 0, 5));
            door.itemId = 1;
            // Opening the door slides this leaf to local (-3, 0, 6).
            BaseMoveAnItem leaf = Level.node("DoorLeaf", null, new Vector3(-2, 0, 6)).AddComponent<BaseMoveAnItem>();
            leaf.endValue = new Vector3(-3, 0, 6);
            door.anObj = leaf;
            door.needStartShow = true;
            wrongLock = level.item<UseItem>("Lock", level.start, new Vector3(2, 0, 5), "0", false);
            // The lock wants tool 2, which this room never hands out, so the key cannot open it.
            wrongLock.itemId = 2;
        });
    }

    // The part is picked up while the key's icon still flies to its slot.
    void collectKey(Level level)
    {
        // The 1.3 s wait lets the camera reach the shelf before its items are tapped.
        Level.tap(shelf, 1.3f);
        Level.tap(key, 0.1f);
        Level.tap(keyPart, 0.7f);
    }

    [Fact]
    public void EnteringALevelWritesOrRestoresItsSteps()
    {
        Level level = room();
        // A fresh room saves two unset steps, makes the key the current step and keeps the camera
        // at the origin.
        Assert.Equal("0|0", level.save());
        Assert.Same(key, level.manager.curStepItem);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);

        // Writing 1|0 under level1 before loading marks the first step done: the reload hides the
        // key, puts tool 1 in slot 0 and makes the door the current step.
        PlayerPrefs.SetString("level1", "1|0");
        level = room();
        Assert.False(key.gameObject.activeSelf);
        Assert.Equal(1, level.inventory.allItem[0].id);
        Assert.Same(door, level.manager.curStepItem);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ShortPressOnANeighbourMovesTheCameraAndBackReturns()
    {
        Level level = room();
        // far is not linked from the start view, so tapping it leaves the camera at the origin.
        Level.tap(far, 1.3f);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);
        // Holding the press 0.3 s before release does not move the camera either, unlike a short
        // tap.
        Host.Press(Level.screen(shelf));
        Host.RunFor(0.3f);
        Host.Release();
        Host.RunFor(1.3f);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);

        Level.tap(shelf, 1.3f);
        // A short tap moves the camera to shelf's camera point and shows Back; Back returns it and
        // hides the button again.
        Assert.Equal(shelf.cameraPos.position, Camera.main.transform.position);
        Assert.True(level.manager.backBtn.activeSelf);
        level.tap("Back", 1.1f);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);
        Assert.False(level.manager.backBtn.activeSelf);
    }

    [Fact]
    public void PickedUpToolsStackOpenTheirPopupAndOpenTheRightLock()
    {
        Level level = room();
        collectKey(level);
        Item slot = level.inventory.allItem[0];
        Assert.Equal("2/2", slot.num.text);
        Assert.True(slot.hasItem);
        Assert.Equal("1|0", level.save());

        // Tapping the slot opens the key's popup; the first Back closes only the popup, the second
        // returns to the start view.
        Host.Tap(slot.gameObject);
        Assert.True(keyPopup.activeSelf);
        level.tap("Back", 0.1f);
        Assert.False(keyPopup.activeSelf);
        level.tap("Back", 1.1f);

        // Tool 1 fails on the lock, which wants id 2, then opens the door, which saves the second
        // step.
        Level.tap(wrongLock, 1.1f);
        Assert.False(wrongLock.hasFinish);
        Level.tap(door, 1.1f);
        Assert.Equal(new Vector3(-3, 0, 6), door.anObj.transform.localPosition);
        Assert.Equal("1|1", level.save());
        Assert.Equal(-1, level.inventory.allItem[4].id);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LookAroundTurnsWithinLimitsUnlessThePressIsOnAnItem()
    {
        CameraLookRound look = null;
        Level level = Level.load(1, l =>
        {
            // Look-around goes on the start viewpoint, limited to 30 degrees each side and 10 up
            // and down.
            look = l.start.gameObject.AddComponent<CameraLookRound>();
            look.leftRot = look.rightRot = 30;
            look.upRot = look.downRot = 10;
            l.item<ActionItem>("Vase", l.start, new Vector3(0, 0, 5)).tag = Tags.actionItem;
        });
        // This drag starts at screen (640, 360), on the vase in front of the camera, so the yaw
        // stays at 0.
        Host.Drag(new Vector2(640, 360), new Vector2(1240, 360), 20);
        Assert.Equal(0, Camera.main.transform.eulerAngles.y, 3);
        // Starting off the vase, a drag across 1100 pixels reaches the right limit and stops at
        // yaw 30.
        Host.Drag(new Vector2(100, 500), new Vector2(1200, 500), 40);
        Assert.Equal(30, Camera.main.transform.eulerAngles.y, 3);

        // Turned to yaw 350, the right limit lies past 360.
        Play.reset();
        Level.load(1, l =>
        {
            l.start.cameraPos.eulerAngles = new Vector3(0, 350, 0);
            look = l.start.gameObject.AddComponent<CameraLookRound>();
            look.leftRot = look.rightRot = 30;
        });
        Host.Drag(new Vector2(100, 500), new Vector2(1200, 500), 40);
        // 350 + 30 = 380 wraps to 20, so the check expects about 20 degrees.
        Assert.InRange(Camera.main.transform.eulerAngles.y, 19, 21);
    }

    [Fact]
    public void HintsCostOneTipPerItemAndOpenTheShopAtZero()
    {
        Level level = room();
        // The camera is at the start view and the key lies on the shelf, so the first hint marks
        // the shelf viewpoint.
        level.tap("Hint");
        Assert.Equal(level.inventory.worldPosToScreen(shelf.transform.position), level.marker().transform.position);
        // The second hint leaves TipNum at 4.
        level.tap("Hint");
        Assert.Equal(4, Data.instance.TipNum);

        collectKey(level);
        level.tap("Back", 1.1f);
        // With no tips left, a hint opens the shop and spends nothing.
        Data.instance.saveTipsNum(0);
        level.tap("Hint");
        Assert.True(level.ui.shooping.activeSelf);
        Assert.Equal(0, Data.instance.TipNum);
        level.tap("ShopClose");

        Data.instance.saveTipsNum(1);
        // With one tip, the hint marks the door and selects tool 1 in the inventory.
        level.tap("Hint");
        Assert.Equal(level.inventory.worldPosToScreen(door.transform.position), level.marker().transform.position);
        Assert.Equal(1, level.inventory.selectItemId);
        // A second hint on the same door costs nothing and opens no shop, though TipNum is 0.
        level.tap("Hint");
        Assert.Equal(0, Data.instance.TipNum);
        Assert.False(level.ui.shooping.activeSelf);

        // The view's first item is not the current step: the camera turns to its tip view and the
        // marker shows on it.
        Play.reset();
        ActionItem lamp = null;
        level = Level.load(1, l =>
        {
            lamp = l.item<ActionItem>("Lamp", l.start, new Vector3(2, 0, 5), "0", false);
            lamp.tipCamera = Level.node("LampView", null, new Vector3(1, 0, 0)).transform;
            l.item<ActionItem>("Step", null, new Vector3(-2, 0, 5));
        });
        level.tap("Hint", 1);
        Assert.Equal(lamp.tipCamera.position, Camera.main.transform.position);
        Assert.Equal(level.inventory.worldPosToScreen(lamp.transform.position), level.marker().transform.position);
    }

    Level puzzle(bool gameType)
    {
        return Level.load(2, level =>
        {
            CornerGame game = level.item<CornerGame>("Corners", level.start, new Vector3(0, 0, 8));
            game.gameType = gameType;
            game.tar = new[] { 0, 1, 2, 3, 4 };
            game.allItem = new CornerItem[10];
            for (int i = 0; i < 10; i++)
            {
                // Ten blocks at x -5 to 4, each with its part one unit above; the target order is
                // 0 to 4.
                game.allItem[i] = Level.node("Block" + i, null, new Vector3(i - 5, 1, 5)).AddComponent<CornerItem>();
                game.allItem[i].gameObject.AddComponent<BoxCollider>();
                game.allItem[i].conn = Level.node("Part" + i, null, new Vector3(i - 5, 2, 5)).transform;
                game.allItem[i].tar = 0.5f;
            }
        });
    }

    [Fact]
    public void SkippingAMiniGameCostsThreeTipsOrOpensTheShop()
    {
        Level level = puzzle(true);
        Data.instance.saveTipsNum(2);
        // With 2 tips, confirming the pass opens the shop and keeps both tips.
        level.tap("Hint");
        level.tap("PassOk");
        Assert.True(level.ui.shooping.activeSelf);
        Assert.Equal(2, Data.instance.TipNum);
        level.tap("ShopClose");

        Data.instance.saveTipsNum(4);
        level.tap("Hint");
        Assert.True(level.ui.passGame.activeSelf);
        // With 4 tips the pass dialog shows; confirming costs 3, leaving 4 - 3 = 1, and saves the
        // single step as done.
        level.tap("PassOk", 1.2f);
        Assert.Equal(1, Data.instance.TipNum);
        Assert.Equal("1", level.save());
    }

    [Fact]
    public void ResetButtonResetsTheCurrentGame()
    {
        Lvl8QiziGame game = null;
        Level level = Level.load(2, l =>
        {
            game = l.item<Lvl8QiziGame>("Boxes", l.start, new Vector3(0, 0, 5));
            game.curItem = Level.node("Marker", game.transform, new Vector3(0, 0, 5)).transform;
            game.baseInfo = game.curItem.gameObject.AddComponent<QiziInfo>();
            game.initData = new QiziInfo[8];
            for (int i = 0; i < 8; i++)
            {
                game.initData[i] = Level.node("Box" + i, game.transform, new Vector3(0, 0, 5)).AddComponent<QiziInfo>();
                // idx = i % 6 and idy = i % 3, so box 4 gets idx 4 and idy 1.
                game.initData[i].idx = i % 6;
                game.initData[i].idy = i % 3;
            }
        });
        Assert.True(level.manager.resetBtn.activeSelf);
        level.tap("Reset", 1.2f);
        // After Reset box 4 stands at 4 * -0.31 = -1.24 in x and 1 * -0.3 = -0.3 in y, from its
        // idx and idy.
        Assert.Equal(new Vector3(4 * -0.31f, 1 * -0.3f, 0), game.initData[4].transform.localPosition);
    }

    [Fact]
    public void MenuButtonLoadsSceneZero()
    {
        Level level = room();
        level.tap("Menu");
        Assert.Equal("Boot", Host.activeScene);
    }

    [Fact]
    public void FinishingTheRoomSavesTheNextLevelAndLoads()
    {
        EndTheRoom end = null;
        Level level = Level.load(1, l =>
        {
            PickUpItem coin = l.item<PickUpItem>("Coin", l.start, new Vector3(-1, 0, 5));
            end = l.item<EndTheRoom>("Exit", l.start, new Vector3(1, 0, 5));
            end.needCondition = 1;
            coin.nextItems = new ActionItem[] { end };
        });
        // Before its condition is met the exit does nothing and the scene stays Level01.
        Level.tap(end);
        Assert.Equal("Level01", Host.activeScene);
        // Tapping the first step meets the exit's condition; the exit then saves curLvl 2, deletes
        // level1 and loads the loading scene.
        Level.tap(level.steps[0], 1);
        Level.tap(end);
        Assert.Equal("LoadingScene_UGUI", Host.activeScene);
        Assert.Equal(2, PlayerPrefs.GetInt("curLvl"));
        Assert.False(PlayerPrefs.HasKey("level1"));
    }

    [Fact]
    public void TheLastEndingPlaysThenTheNextClickGoesToTheMenu()
    {
        TheEndAn end = null;
        ClickTurnOnItems key = null;
        Level level = Level.load(7, l =>
        {
            end = l.item<TheEndAn>("Chest", l.start, new Vector3(0, 0, 5));
            end.needCondition = 1;
            key = l.item<ClickTurnOnItems>("Key", l.start, new Vector3(2, 0, 5), "0", false);
            key.nextItems = new ActionItem[] { end };
            end.door = Level.node("Lid", null, new Vector3(0, 1, 5)).transform;
            end.door.localEulerAngles = new Vector3(-90, 0, 0);
            end.endCamera = Level.node("EndCamera", null, new Vector3(0, 0, -2)).transform;
            end.endImage = Level.node("TheEnd", null, Vector3.zero);
            end.allUI = Level.node("UI", null, Vector3.zero);
        });
        // Before its condition the chest does nothing.
        Level.tap(end, 4.2f);
        Assert.False(end.endImage.activeSelf);
        // The level7 save remains while the chest is still off.
        Assert.True(PlayerPrefs.HasKey("level7"));
        Level.tap(key);
        Level.tap(end, 4.2f);
        // After the key, the chest shows the end image, turns the lid from -90 to its rest
        // rotation and deletes the level7 save.
        Assert.True(end.endImage.activeSelf);
        // Unity's Quaternion == compares with a tolerance on the dot product, so a lid close to
        // identity passes.
        Assert.True(end.door.localRotation == Quaternion.identity);
        Assert.False(PlayerPrefs.HasKey("level7"));
        // Once the ending has played, the next tap loads Boot.
        Level.tap(end);
        Assert.Equal("Boot", Host.activeScene);
    }

    [Fact]
    public void PinchingInGoesBack()
    {
        Level level = room();
        // The gesture handler is added in this test only.
        Level.node("Fingers", null, Vector3.zero).AddComponent<FingersManager>();
        Level.tap(shelf, 1.3f);
        Host.Press(new Vector2(200, 360));
        // The calls passing 1 drive a second touch.
        Host.Press(new Vector2(1000, 360), 1);
        for (int i = 1; i <= 5; i++)
        {
            // Five steps of 50 pixels bring the touches from 200 and 1000 to 450 and 750,
            // shrinking their gap from 800 to 300.
            Host.Move(new Vector2(200 + i * 50, 360));
            Host.Move(new Vector2(1000 - i * 50, 360), 1);
        }
        Host.Release(1);
        Host.Release();
        // After release the pinch has taken the camera back from the shelf to the origin.
        Host.RunFor(1.1f);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);
    }

    [Fact]
    public void SoundsPlayOnTheCameraSources()
    {
        Level level = room();
        AudioSource[] sources = Camera.main.GetComponents<AudioSource>();
        // Sources are fixed by index: 0 loops the background music, 1 plays the hint sound and 2
        // the click.
        Assert.Equal("BGM", sources[0].clip.name);
        Assert.True(sources[0].isPlaying && sources[0].loop);
        level.tap("Hint");
        Assert.Equal("hintsSound", sources[1].clip.name);
        Level.tap(shelf, 1.3f);
        Assert.Equal("click", sources[2].clip.name);
    }

    [Fact]
    public void CluesAndConditionsPassAlongTheChain()
    {
        ClickTurnOnItems clicker = null;
        GetGameInfoItem clue = null;
        DestroyItem vanish = null;
        StopAutoAn stopper = null;
        JustMoveCamera look = null;
        FinishItem finisher = null;
        PickUpItem coin = null;
        BaseMoveAnItem drawer = null;
        // fill is kept so the second load rebuilds the same items; the fields then point at the
        // rebuilt ones.
        System.Action<Level> fill;
        Level level = Level.load(3, fill = l =>
        {
            clicker = l.item<ClickTurnOnItems>("Switch", l.start, new Vector3(0, 0, 5));
            drawer = Level.node("Drawer", null, new Vector3(0, -1, 5)).AddComponent<BaseMoveAnItem>();
            drawer.endValue = new Vector3(0, -1, 4);
            clicker.ans = new BaseAnItem[] { drawer };
            clue = l.item<GetGameInfoItem>("Clue", null, Vector3.zero);
            clue.info = GameInfo.seeZhong;
            GroupItemForCondition group = l.item<GroupItemForCondition>("Group", null, Vector3.zero);
            vanish = l.item<DestroyItem>("Vanish", null, new Vector3(3, 0, 5));
            stopper = l.item<StopAutoAn>("Fan", null, new Vector3(-3, 0, 5));
            stopper.an = stopper.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>();
            look = l.item<JustMoveCamera>("Look", null, Vector3.zero);
            look.newCameraPos = Level.node("LookCamera", null, new Vector3(0, 2, 0)).transform;
            finisher = l.item<FinishItem>("Finisher", null, Vector3.zero, "0", false);
            coin = l.item<PickUpItem>("Coin", null, new Vector3(1, 0, 5));
            finisher.needFinish = new ActionItem[] { coin };
            clicker.nextItems = new ActionItem[] { clue };
            clue.nextItems = new ActionItem[] { group };
            // The group holds vanish, stopper and look; only look passes the chain on to the
            // finisher.
            group.actionItems.AddRange(new ActionItem[] { vanish, stopper, look });
            look.nextItems = new ActionItem[] { finisher };
            // Every link but the switch waits for condition 1 with turnOnNow, so one tap runs the
            // whole chain.
            foreach (ActionItem item in new ActionItem[] { clue, group, vanish, stopper, look, finisher })
            {
                item.needCondition = 1;
                item.turnOnNow = true;
            }
        });
        // Starts an endless (-1 loops) tween rotating the fan toward z 90 over 1 s; the 0.5 s run
        // turns it part way before the chain.
        DG.Tweening.TweenSettingsExtensions.SetLoops(DG.Tweening.ShortcutExtensions.DOLocalRotate(stopper.transform, new Vector3(0, 0, 90), 1), -1);
        Host.RunFor(0.5f);
        // The clue is not recorded before the switch is tapped.
        Assert.False(GameInfo.checkGameInfo(GameInfo.seeZhong));
        Level.tap(clicker, 1.2f);
        Assert.Equal(new Vector3(0, -1, 4), drawer.transform.localPosition);
        // One tap moved the drawer, recorded the clue, hid vanish, moved the camera to the look
        // point, reset the fan, finished the coin through the finisher and saved seven done steps.
        Assert.True(GameInfo.checkGameInfo(GameInfo.seeZhong));
        Assert.False(vanish.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 2, 0), Camera.main.transform.position);
        Assert.Equal(Vector3.zero, stopper.transform.eulerAngles);
        Assert.True(coin.hasFinish);
        Assert.Equal("1|1|1|1|1|1|1", level.save());

        // The restore replays the chain, camera move included, inside GameManager.Start, which
        // runs before the start viewpoint's Start.
        level = Level.load(3, fill);
        Assert.True(coin.hasFinish);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void StoppedItemsIgnoreClicksAndTeshuTakesItsParts()
    {
        PickUpItem coin = null;
        StopItemForever stop = null;
        TeshuOnEnabled lid = null;
        Level level = Level.load(3, l =>
        {
            coin = l.item<PickUpItem>("Coin", l.start, new Vector3(-1, 0, 5));
            PickUpItem shell = l.item<PickUpItem>("Shell", l.start, new Vector3(-2, 0, 5));
            stop = l.item<StopItemForever>("Stop", null, Vector3.zero, "0", false);
            // stop lists the coin in needStop and waits for condition 1, which the shell's
            // nextItems provide.
            stop.needStop.Add(coin);
            stop.needCondition = 1;
            stop.turnOnNow = true;
            shell.nextItems = new ActionItem[] { stop };
            shell.itemid = 5;
            GameObject box = Level.node("Box", null, new Vector3(1, 0, 5));
            // The lid starts as a child of Box with its own collider; obj1 has a collider and obj2
            // none.
            lid = Level.node("Lid", box.transform, new Vector3(1, 0, 5)).AddComponent<TeshuOnEnabled>();
            lid.gameObject.AddComponent<BoxCollider>();
            lid.obj1 = Level.node("Hinge", null, new Vector3(1, 1, 5)).transform;
            lid.obj1.gameObject.AddComponent<BoxCollider>();
            lid.obj2 = Level.node("Latch", null, new Vector3(1, -1, 5)).transform;
        });
        // steps[1] is tapped first; the coin tap after it leaves the coin disabled and the second
        // slot empty, so the coin was not picked up.
        Level.tap(level.steps[1], 1);
        Level.tap(coin, 1);
        Assert.False(coin.enabled);
        Assert.Equal(-1, level.inventory.allItem[1].id);
        // One tap on the lid detaches it from Box, reparents both parts under it, strips obj1's
        // collider and removes the TeshuOnEnabled script itself.
        Level.tap(lid, 0.1f);
        Assert.Null(lid.transform.parent);
        Assert.Same(lid.transform, lid.obj1.parent);
        Assert.Same(lid.transform, lid.obj2.parent);
        Assert.Null(lid.obj1.GetComponent<BoxCollider>());
        Assert.Null(lid.GetComponent<TeshuOnEnabled>());
    }
}
