using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Dial and rotation puzzles, solved as a player does: the pointer grabs a dial and
// turns it around its centre, or slides across a tile, wheel or eye, and lets go.
public class DialPuzzleTests
{
    public DialPuzzleTests()
    {
        Play.reset(null, 7);
    }

    // Grabs at `from` degrees on a small circle around c (in the plane of x and v, v up by
    // default), moves at most 10 degrees a frame to `to`, lets go and waits.
    static void turn(Vector3 c, float from, float to, float wait = 1, Vector3? v = null)
    {
        int n = (int)Math.Ceiling(Math.Abs(to - from) / 10) + 1;
        for (int i = 0; i <= n; i++)
        {
            float a = (from + (to - from) * i / n) * Mathf.Deg2Rad;
            Vector2 p = Camera.main.WorldToScreenPoint(c + 0.3f * (Mathf.Cos(a) * Vector3.right + Mathf.Sin(a) * (v ?? Vector3.up)));
            if (i == 0) Host.Press(p); else Host.Move(p);
        }
        Host.Release();
        Host.RunFor(wait);
    }

    // Turns a dial by `deg` (anticlockwise on screen) on an arc that keeps right of its centre.
    static void dial(Component c, float deg, float wait = 1, Vector3? v = null)
    {
        turn(c.transform.position, -deg / 2, deg / 2, wait, v);
    }

    // A slide of the pointer across c by (dx, dy) pixels, then the snap.
    static void slide(Component c, float dx, float dy, float wait = 0.6f)
    {
        Host.Drag(Level.screen(c), Level.screen(c) + new Vector2(dx, dy), 15);
        Host.RunFor(wait);
    }

    // The short way round from step 0 to step k of `per` steps, in degrees.
    static float near(int k, int per)
    {
        k = ((k % per) + per) % per;
        return (k > per / 2 ? k - per : k) * 360f / per;
    }

    static Transform node(string name, Vector3 at, Transform parent = null)
    {
        return Level.node(name, parent, at).transform;
    }

    static T part<T>(string name, Vector3 at, Transform parent = null) where T : Component
    {
        GameObject go = Level.node(name, parent, at);
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    Level level;

    // A level whose start view holds the puzzle at (0, 0, z), plus what `fill` adds.
    T load<T>(Action<Level, T> fill = null, float z = 6) where T : ActionItem
    {
        T game = null;
        level = Level.load(3, l =>
        {
            game = l.item<T>("Game", l.start, new Vector3(0, 0, z));
            if (fill != null) fill(l, game);
        });
        return game;
    }

    static Transform[] nodes(string name, int n, Func<int, Vector3> at)
    {
        return Enumerable.Range(0, n).Select(i => node(name + i, at(i))).ToArray();
    }

    static T[] parts<T>(string name, int n, Func<int, Vector3> at) where T : Component
    {
        return Enumerable.Range(0, n).Select(i => part<T>(name + i, at(i))).ToArray();
    }

    // A view that shows the puzzle's clue; looking at it and coming back turns the puzzle on again.
    static void clue(Level l, ActionItem game)
    {
        game.tipInfo = GameInfo.seeBook;
        CameraMoveByClick view = l.viewpoint("Clue", new Vector3(4, 3, 6), new Vector3(0, 5, 0), new Vector3(0, 5, 5));
        l.start.nextRoad.Add(view);
        l.item<GetGameInfoItem>("Book", view, Vector3.zero, "0", false).info = GameInfo.seeBook;
    }

    void readClue()
    {
        Level.tap(level.start.nextRoad[0], 1.3f);
        level.tap("Back", 1.3f);
    }

    void solved(string save = "1")
    {
        Assert.Equal(save, level.save());
        Assert.Empty(Host.errors);
    }

    FuwenRotGame fuwenRot()
    {
        return load<FuwenRotGame>();
    }

    [Fact]
    public void FuwenRotTakesTheFiveReleasesInOrderAndAWrongOneStartsOver()
    {
        FuwenRotGame game = fuwenRot();
        foreach (int k in new[] { 7, 1, 2, 6, 5, 3, 7, 2, 6, 5 })
        {
            dial(game, near(k, 8));
        }
        Assert.False(game.hasFinish);
        dial(game, near(3, 8));
        solved();
    }

    RotPanGame rotPan()
    {
        return load<RotPanGame>((l, g) => g.upItem = node("Up", new Vector3(0, 1, 6)));
    }

    [Fact]
    public void RotPanTurnedToSlotSixRaisesItsItem()
    {
        RotPanGame game = rotPan();
        // A release on slot 0 leaves the room's buttons working.
        dial(game, 0);
        Assert.False(level.manager.allCanNotTouch);
        dial(game, 90);
        Assert.False(game.hasFinish);
        // The second quarter turn goes round the dial's left side, across atan2's seam.
        turn(game.transform.position, 150, 240, 1.3f);
        Assert.Equal(0.0016f, game.upItem.localPosition.z, 5);
        solved();
    }

    RotPanItem rotPanItem()
    {
        return load<RotPanItem>((l, g) =>
        {
            g.allMoveP = nodes("Part", 6, j => new Vector3(j, 2, 6));
            RotPanItem other = l.item<RotPanItem>("Disc", l.start, new Vector3(-3, 0, 6));
            other.allMoveP = nodes("Other", 6, j => new Vector3(j, 3, 6));
        });
    }

    [Fact]
    public void RotPanDiscsTurnedToZeroSlideTheirParts()
    {
        rotPanItem();
        RotPanItem[] discs = level.steps.Cast<RotPanItem>().ToArray();
        dial(discs[0], 20);
        Assert.False(discs[0].hasFinish);
        foreach (RotPanItem disc in discs)
        {
            Assert.NotEqual(0, disc.index);
            dial(disc, near(-disc.index, 6), 1.3f);
            Assert.True(disc.hasFinish);
            Assert.Equal(6.007f, disc.allMoveP[5].position.z, 3);
        }
        solved("1|1");
    }

    RotPanLvl1Game1 ringsLvl1()
    {
        return load<RotPanLvl1Game1>((l, g) =>
        {
            g.allCubeItem = parts<RotPanLvl1Item>("Ring", 4, i => new Vector3(i * 2 - 3, 0, 6));
            foreach (RotPanLvl1Item ring in g.allCubeItem)
            {
                ring.conn = node("Conn", ring.transform.position + Vector3.up);
            }
            g.allCamera = nodes("Cam", 4, i => Vector3.zero);
        }, 30);
    }

    [Fact]
    public void RotPanLvl1RingsReadOneToFour()
    {
        RotPanLvl1Game1 game = ringsLvl1();
        // Each ring lets go 20 degrees past its stop and snaps back; ring 3 stays short of it.
        for (int i = 0; i < 4; i++)
        {
            dial(game.allCubeItem[i], near(i < 3 ? i + 1 : 0, 5) + 20);
        }
        Assert.False(game.hasFinish);
        dial(game.allCubeItem[3], near(4, 5));
        Assert.Equal(288, game.allCubeItem[3].conn.localEulerAngles.z, 2);
        solved();
    }

    RotStarGame star()
    {
        return load<RotStarGame>((l, g) =>
        {
            l.item<PickUpItem>("Key", l.start, new Vector3(0, -2, 6), "0", false).Item = new Sprite();
            g.allPan = nodes("Pan", 5, i => new Vector3(i * 2.5f - 5, 2, 6));
            g.allItem = parts<RotStarItem>("Disc", 5, i => new Vector3(i * 2.5f - 5, 0, 6));
            foreach (RotStarItem disc in g.allItem)
            {
                disc.rotTrans = node("Star", disc.transform.position, disc.transform);
                disc.useItem = part<RotKeyPickUp>("KeyIn", disc.transform.position + new Vector3(0.8f, -1, 1));
                disc.useItem.canPickUp = true;
                disc.useItem.Item = new Sprite();
                disc.useItem.gameObject.SetActive(false);
            }
        }, 30);
    }

    [Fact]
    public void RotStarDiscsTurnWithTheKeyInUntilAllFiveAlign()
    {
        RotStarGame game = star();
        // The key is taken; a disc it is not in does not turn.
        Level.tap(level.start.actionItems[1], 0.7f);
        dial(game.allItem[1], -60);
        Assert.Equal(0, game.allItem[1].rotTrans.localEulerAngles.y, 3);
        for (int i = 0; i < 5; i++)
        {
            int k = Mathf.RoundToInt(game.allPan[i].localEulerAngles.z / 60);
            if (k > 0)
            {
                Host.Tap(level.inventory.allItem[0].gameObject);
                Level.tap(game.allItem[i], 0.6f);
                dial(game.allItem[i], -k * 60, 0.4f);
                Level.tap(game.allItem[i].useItem, 0.7f);
            }
        }
        Assert.True(game.hasFinish);
        solved();
        // Entered again, it comes back solved with its discs switched off.
        game = star();
        Assert.True(game.hasFinish);
        Assert.All(game.allItem, d => Assert.False(d.enabled));
        solved();
    }

    RotZhuGame pillars()
    {
        return load<RotZhuGame>((l, g) =>
        {
            g.allItem = parts<RotZhuItem>("Pillar", 4, i => new Vector3(i * 2 - 3, 0, 6));
            // Pillar 3 stands at 270 degrees, so its target of -6 steps reads back within 0..360.
            g.allItem[3].transform.localEulerAngles = new Vector3(0, 0, 270);
            g.allCameraPos = nodes("Cam", 4, i => Vector3.zero);
        }, 30);
    }

    [Fact]
    public void RotZhuPillarsTurnToTheirSteps()
    {
        RotZhuGame game = pillars();
        // Pillar 0 is one step short until the last turn.
        dial(game.allItem[0], 30, 0.6f);
        dial(game.allItem[2], 120, 0.6f);
        dial(game.allItem[3], -180, 0.6f);
        Assert.False(game.hasFinish);
        dial(game.allItem[0], 30, 0.6f);
        Assert.Equal(90, game.allItem[3].transform.localEulerAngles.z, 2);
        solved();
    }

    RotZhuLvl1Game pillarsLvl1(bool withClue = true)
    {
        return load<RotZhuLvl1Game>((l, g) =>
        {
            g.allCubeItem = parts<RotZhuLvl1Item>("Pillar", 4, i => new Vector3(i * 2 - 3, 0, 6));
            g.allCamera = nodes("Cam", 4, i => Vector3.zero);
            if (withClue) clue(l, g);
        }, 30);
    }

    [Fact]
    public void RotZhuLvl1PillarsCountOnceTheClueIsKnown()
    {
        RotZhuLvl1Game game = pillarsLvl1();
        int[] dx = { 360, -720, 720, -360 };
        for (int i = 0; i < 4; i++)
        {
            slide(game.allCubeItem[i], dx[i], 0);
        }
        Assert.Equal(new[] { 4, 2, 3, 1 }, game.allCubeItem.Select(p => p.index));
        Assert.False(game.hasFinish);
        readClue();
        solved();
    }

    RotRingGame rings()
    {
        RotRingGame game = null;
        level = Level.load(3, l =>
        {
            Transform table = node("Table", new Vector3(0, -3, 8));
            table.localEulerAngles = new Vector3(90, 0, 0);
            BoxCollider plane = table.gameObject.AddComponent<BoxCollider>();
            plane.size = new Vector3(30, 30, 0.001f);
            plane.enabled = false;
            RingItem[] all = Enumerable.Range(0, 5).Select(i =>
            {
                GameObject go = Level.node("Ring" + i, table, new Vector3(i * 2.5f - 5, -3, 8));
                go.transform.localScale = new Vector3(1, 1, 0.0001f);
                go.AddComponent<MeshCollider>();
                RingItem ring = go.AddComponent<RingItem>();
                ring.boxC = plane;
                return ring;
            }).ToArray();
            // The rings wake before the game, which hides them.
            game = l.item<RotRingGame>("Game", l.start, new Vector3(0, 0, 30));
            game.allRing = all;
            game.seeDoor = node("Door", Vector3.zero).gameObject;
        });
        return game;
    }

    [Fact]
    public void RotRingLinkedRingsAllTurnedToZeroShowTheDoor()
    {
        RotRingGame game = rings();
        RingItem[] all = game.allRing;
        // A turn short of a step snaps back, with the rings it drags along.
        int before = all[0].index;
        dial(all[4], 10, 0.4f, Vector3.forward);
        Assert.Equal(before, all[0].index);
        // Each ring drags along only rings later in this order.
        foreach (int i in new[] { 4, 3, 1, 2, 0 })
        {
            dial(all[i], near(all[i].index, 12), 0.4f, Vector3.forward);
            Assert.Equal(0, all[i].index);
        }
        Assert.True(game.seeDoor.activeSelf);
        Assert.All(all, r => Assert.Equal(0, r.transform.localEulerAngles.z, 2));
        solved();
    }

    RotCubeGame tiles()
    {
        return load<RotCubeGame>((l, g) =>
        {
            g.allCubeItem = parts<RotCubeItem>("Tile", 20, i => new Vector3(i % 5 * 1.5f - 3, 2.25f - i / 5 * 1.5f, 8));
            g.allDoor = nodes("Door", 4, i => new Vector3(i, 5, 8));
            g.allCamera = nodes("Cam", 4, i => Vector3.zero);
        }, 30);
    }

    [Fact]
    public void RotCubeTilesTurnedBackOpenTheDoorsRowByRow()
    {
        RotCubeGame game = tiles();
        // A short slide snaps the tile back.
        Transform first = game.allCubeItem[0].transform;
        float z = first.localEulerAngles.z;
        slide(first, -150, 0);
        Assert.Equal(z, first.localEulerAngles.z, 2);
        foreach (RotCubeItem tile in game.allCubeItem)
        {
            int k = Mathf.RoundToInt(tile.transform.localEulerAngles.z / 90) % 4;
            slide(tile, k < 3 ? 450 * k : -450, 0, 0.3f);
        }
        Assert.Equal(-0.24f, game.allDoor[3].localPosition.z, 3);
        solved();
    }

    RememberGame keys()
    {
        return load<RememberGame>((l, g) =>
        {
            g.rotItem = part<ReRotItem>("Dial", new Vector3(0, 0, 6));
            g.allKey = nodes("Key", 8, i => new Vector3(i - 3.5f, 0.0028f, 7));
        }, 30);
    }

    [Fact]
    public void RememberKeysGoDownInTheHiddenOrderAndAWrongOneLiftsThemAll()
    {
        RememberGame game = keys();
        // The order the seed shuffled, which a player finds by trying.
        int[] order = (int[])typeof(RememberGame).GetField("passInt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        int at = 0;
        Action<int> press = k =>
        {
            dial(game.rotItem, near(k - at, 8), 1.2f);
            at = k;
        };
        press(order[0]);
        press(order[2]);
        Assert.Equal(0.0028f, game.allKey[order[0]].localPosition.y, 5);
        foreach (int k in order)
        {
            press(k);
        }
        Assert.All(game.allKey, key => Assert.Equal(0.005f, key.localPosition.y, 5));
        solved();
    }

    ZhuanFuwenGame swaps()
    {
        return load<ZhuanFuwenGame>((l, g) =>
        {
            g.allItem = nodes("Tile", 6, i => new Vector3(i * 1.2f - 3, 0, 6));
            g.allZhuan = parts<ZhuanItem>("Turn", 5, i => new Vector3(i * 1.2f - 2.4f, 0, 6));
            foreach (ZhuanItem turner in g.allZhuan)
            {
                turner.rotTrans = turner.transform;
            }
            g.zhuLeft = node("Left", Vector3.zero);
            g.zhuRight = node("Right", Vector3.zero);
        }, 30);
    }

    [Fact]
    public void ZhuanHalfTurnsSwapTheTilesIntoTheRuneOrder()
    {
        ZhuanFuwenGame game = swaps();
        Transform[] tiles = game.allItem.ToArray();
        // A turn short of half snaps back without a swap; then neighbours swap into the order.
        dial(game.allZhuan[0], 60, 0.4f);
        Assert.Equal(-3, tiles[0].position.x, 3);
        int[] a = { 0, 1, 2, 3, 4, 5 }, pass = { 4, 3, 0, 5, 2, 1 };
        for (int p = 0; p < 6; p++)
        {
            for (int j = Array.IndexOf(a, pass[p]); j > p; j--)
            {
                dial(game.allZhuan[j - 1], 180, 0.4f);
                a[j] = a[j - 1];
                a[j - 1] = pass[p];
            }
        }
        Host.RunFor(1);
        Assert.Equal(-3, tiles[4].position.x, 3);
        Assert.Equal(0.73f, game.zhuLeft.localPosition.z, 3);
        solved();
    }

    ScrollNumGame wheels(bool withClue = true)
    {
        return load<ScrollNumGame>((l, g) =>
        {
            g.allItem = parts<NumItemLvl1>("Wheel", 3, i => new Vector3(i * 1.5f - 1.5f, 0, 6));
            foreach (NumItemLvl1 wheel in g.allItem)
            {
                wheel.transform.localEulerAngles = new Vector3(0, 0, -90);
            }
            if (withClue) clue(l, g);
        }, 30);
    }

    [Fact]
    public void ScrollNumWheelsReadFourTwoFiveOnceTheClueIsKnown()
    {
        ScrollNumGame game = wheels();
        int[] dy = { -240, -120, 300 };
        for (int i = 0; i < 3; i++)
        {
            slide(game.allItem[i], 0, dy[i]);
        }
        Assert.Equal(new[] { 4, 2, 5 }, game.allItem.Select(w => w.index));
        Assert.False(game.hasFinish);
        readClue();
        Assert.False(game.allItem[0].GetComponent<BoxCollider>().enabled);
        solved();
    }

    LionEyeGame lion()
    {
        return load<LionEyeGame>((l, g) =>
        {
            g.leftEye = part<EyeItem>("LeftEye", new Vector3(-1.5f, 0, 6));
            g.rightEye = part<EyeItem>("RightEye", new Vector3(1.5f, 0, 6));
            g.leftEye.endX = 45;
            g.rightEye.endX = 300;
            g.leftEye.transform.localEulerAngles = g.rightEye.transform.localEulerAngles = new Vector3(60, 0, 0);
            g.onBtn = l.item<LionOnBtn>("Nose", l.start, new Vector3(0, -2, 6));
            g.seeEye = part<BoxCollider>("SeeEye", new Vector3(0, 0, 20));
        }, 30);
    }

    [Fact]
    public void LionEyesLevelledAndTurnedLetTheNoseButtonIn()
    {
        LionEyeGame game = lion();
        // Pressed too early, the nose button bounces back. A slide up levels an eye, a sideways
        // slide turns it to endX.
        Vector3 nose = game.onBtn.transform.localPosition;
        Level.tap(game.onBtn, 1.1f);
        Assert.Equal(nose, game.onBtn.transform.localPosition);
        foreach (EyeItem eye in new[] { game.leftEye, game.rightEye })
        {
            slide(eye, 0, 225, 0.1f);
            Assert.Equal(Vector3.zero, eye.transform.localEulerAngles);
            slide(eye, -5 * near(eye.endX, 360), 0, 0.1f);
        }
        Assert.True(game.hasFinish);
        Assert.False(game.seeEye.enabled);
        Level.tap(game.onBtn, 0.9f);
        solved("1|1");
    }

    // The turning dial faces the camera; gear slot s starts s * 30 degrees clockwise of the right
    // gap. A gear at the left or right gap slides out of the ring when clicked.
    FuwenGame gears()
    {
        return load<FuwenGame>((l, g) =>
        {
            g.transform.localEulerAngles = new Vector3(90, 0, 0);
            g.transform.localScale = Vector3.one * 30;
            g.zhuan = part<FuwenZhuanPan>("Dial", new Vector3(0, 0, 10), g.transform);
            g.zhuan.transform.localScale = Vector3.one / 30;
            g.zhuan.transform.localEulerAngles = new Vector3(0, 90, -90);
            g.allItem = Enumerable.Range(0, 12).Select(i =>
            {
                float a = -i * 30 * Mathf.Deg2Rad;
                Transform gear = part<BoxCollider>("Gear" + i, new Vector3(2.5f * Mathf.Cos(a), 2.5f * Mathf.Sin(a), 10), g.zhuan.transform).transform;
                gear.localScale = Vector3.one * 0.4f;
                node("Rune", gear.position, gear);
                return gear;
            }).ToArray();
            g.allOutGlow = nodes("Glow", 12, i => Vector3.zero).Select(t => t.gameObject).ToArray();
            g.outFuwen = node("Out", Vector3.zero).gameObject;
            g.seeEndGame = node("Closed", Vector3.zero).gameObject;
        }, 10);
    }

    // Turns the dial until it stands `off` slots from its start.
    static void spin(FuwenGame game, int off)
    {
        dial(game.zhuan, near(off + 3 - game.zhuan.index, 12), 0.4f);
    }

    [Fact]
    public void FuwenGearsSwappedThroughTheGapsBackIntoTheirSlots()
    {
        FuwenGame game = gears();
        int[] tar = (int[])((int[])typeof(FuwenGame).GetField("tarIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game)).Clone();
        // A gear away from the gaps stays put. Slots a and b swap gears: a out at the left gap, b
        // out at the right, then each in where the other was.
        Level.tap(game.allItem[3], 0.6f);
        Assert.Same(game.zhuan.transform, game.allItem[3].parent);
        for (int a = 0; a < 12; a++)
        {
            int b = Array.IndexOf(tar, a);
            if (b == a) continue;
            Transform left = game.allItem[a], right = game.allItem[b];
            spin(game, a - 6);
            Level.tap(left, 0.6f);
            spin(game, b);
            Level.tap(right, 0.6f);
            spin(game, a);
            Level.tap(right, 0.6f);
            spin(game, b - 6);
            Level.tap(left, 0.6f);
            tar[b] = tar[a];
            tar[a] = a;
        }
        spin(game, 0);
        Host.RunFor(0.6f);
        Assert.Equal(-2.5f, game.allItem[6].position.x, 2);
        Assert.False(game.seeEndGame.activeSelf);
        solved();
    }

    // The hint opens input again, unless the game keeps it locked on a solve by hand too.
    [Fact]
    public void TheHintSolvesEachDialPuzzle()
    {
        Type[] locked = { typeof(FuwenGame), typeof(RememberGame), typeof(ZhuanFuwenGame) };
        foreach (Func<ActionItem> build in new Func<ActionItem>[] { fuwenRot, rotPan, rotPanItem, ringsLvl1, star, pillars, () => pillarsLvl1(false), rings, tiles, keys, swaps, () => wheels(false), lion, gears })
        {
            PlayerPrefs.DeleteKey("level3");
            ActionItem game = build();
            Data.instance.saveTipsNum(9);
            // The hint button sits in a corner, clear of the puzzle.
            level.buttons["Hint"].transform.position = new Vector3(1200, 680, 0);
            level.tap("Hint", 9);
            Assert.True(game.hasFinish, game.name);
            Assert.StartsWith("1", level.save());
            Assert.True(locked.Contains(game.GetType()) == level.manager.allCanNotTouch, game.name);
        }
        Assert.Empty(Host.errors);
    }
}
