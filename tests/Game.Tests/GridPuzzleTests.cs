/*
 * Builds each grid, order or toggle puzzle in level 2 through game<T>, whose callback places the
 * game and lets a per-puzzle builder attach pieces laid out by pieces<T> under the shared board.
 * Tests then play the puzzle with taps, drags and inventory picks, advancing simulated time
 * between inputs, and check positions, rotations, indices and visibility. done is the common end
 * check: the game reports hasFinish, level.save() matches the expected steps string and
 * Host.errors is empty. The level, board and condition fields carry state between builders,
 * helpers and tests, so a build must come before any helper that reads level or board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Grid, order and toggle puzzles, each solved from its start by a player's taps and drags.
public class GridPuzzleTests
{
    /// <summary>
    /// Assigned inside the load callback before the builder runs, so builders, done, pick and the
    /// inventory setup all see the level just loaded.
    /// </summary>
    Level level;
    /// <summary>
    /// Parent of the piece holders, which pieces&lt;T&gt; creates in index order, so
    /// board.GetChild(i) is the home position of piece i; nodes added later, such as Out or Gem,
    /// come after them.
    /// </summary>
    Transform board;
    /// <summary>
    /// Copied into each game's needCondition on every build; it stays 0 unless a test sets it, and
    /// once set it affects every later build in that test.
    /// </summary>
    int condition;

    /// <summary>
    /// xUnit creates a new instance for each test, so Play.reset runs once before every test here.
    /// </summary>
    public GridPuzzleTests()
    {
        Play.reset();
    }

    // Level 2 with the game in the start view, its own box far behind the board (z 10) of pieces.
    T game<T>(Action<T> fill) where T : ActionItem
    {
        T g = null;
        // g is read after Level.load returns, so the callback has to have run by then for g to be
        // non-null.
        Level.load(2, l =>
        {
            level = l;
            board = Level.node("Board", null, new Vector3(0, 0, 10)).transform;
            g = l.item<T>("Game", l.start, new Vector3(0, 0, 40));
            // needCondition is set before fill, so a builder can override it, as upAndDown and zhu
            // do with 1.
            g.needCondition = condition;
            fill(g);
        });
        return g;
    }

    // n pieces with unit boxes, each under its own holder, in rows of cols, 1.5 apart.
    T[] pieces<T>(int n, int cols = 5, string name = "Pc") where T : Component
    {
        T[] all = new T[n];
        for (int i = 0; i < n; i++)
        {
            // Column is i % cols and row is i / cols (integer division), centred on column 2: with
            // cols 5, piece 7 is column 2, row 1, giving x (2-2)*1.5 = 0 and y (1-1)*1.5 = 0,
            // while piece 0 gets x -3, y 1.5.
            Transform at = Level.node("At" + i, board, new Vector3((i % cols - 2) * 1.5f, (1 - i / cols) * 1.5f, 10)).transform;
            GameObject go = Level.node(name + i, at, at.position);
            go.AddComponent<BoxCollider>();
            // Transform is always present, so GetComponent returns it for Transform pieces; for
            // any other type the component is added here.
            all[i] = go.GetComponent<T>() ?? go.AddComponent<T>();
        }
        return all;
    }

    /// <summary>
    /// The wait is passed on to Level.tap; tests raise it where an animation has to play out before
    /// the next input or assertion.
    /// </summary>
    static void tap(Component c, float wait = 0.1f)
    {
        Level.tap(c, wait);
    }

    /// <summary>
    /// axis 0, 1 and 2 index x, y and z of the local position.
    /// </summary>
    static float local(Component c, int axis)
    {
        return c.transform.localPosition[axis];
    }

    /// <summary>
    /// A level with a single step saves "1"; builds with an extra helper item expect "1|1".
    /// </summary>
    void done(ActionItem g, string save = "1")
    {
        Assert.True(g.hasFinish);
        Assert.Equal(save, level.save());
        Assert.Empty(Host.errors);
    }

    CornerGame corner()
    {
        return game<CornerGame>(g =>
        {
            // Target order: block 3 first, then 1, 4, 0 and 2. Only the first five blocks appear
            // in it; blocks 5 to 9 are built but never tapped.
            g.tar = new[] { 3, 1, 4, 0, 2 };
            g.allItem = pieces<CornerItem>(10);
            foreach (CornerItem c in g.allItem)
            {
                // Each block's part sits beside it under the same holder; tar is the local x that
                // a correctly pressed block reaches.
                c.conn = Level.node("Part", c.transform.parent, c.transform.position).transform;
                c.tar = 0.5f;
            }
        });
    }

    [Fact]
    public void CornerBlocksInTheirOrderFinishAWrongOrderSlidesBack()
    {
        CornerGame g = corner();
        // Plain order 0 to 4 is not the target order, so after 2.2 s block 0 is back at local x 0.
        for (int i = 0; i < 5; i++)
        {
            tap(g.allItem[i]);
        }
        Host.RunFor(2.2f);
        Assert.Equal(0, local(g.allItem[0], 0), 3);
        // Playing tar in order, 3, 1, 4, 0, 2, finishes the game.
        foreach (int i in g.tar)
        {
            tap(g.allItem[i]);
        }
        Host.RunFor(1);
        // Block 3 ends at its tar, x 0.5, while its part moves the other way to -0.5.
        Assert.Equal(0.5f, local(g.allItem[3], 0), 3);
        Assert.Equal(-0.5f, local(g.allItem[3].conn, 0), 3);
        done(g);
    }

    FuWenGame fuwen()
    {
        return game<FuWenGame>(g =>
        {
            // Four runes in one row (cols 4), tagged as action items; they are plain Transforms,
            // so no script is added to them.
            g.allItemTransfor = new List<Transform>(pieces<Transform>(4, 4, "Fuw"));
            g.allItemTransfor.ForEach(t => t.tag = Tags.actionItem);
        });
    }

    [Fact]
    public void FuWenRunesAllPushedInFinishNotWhileOneMoves()
    {
        FuWenGame g = fuwen();
        List<Transform> r = g.allItemTransfor;
        tap(r[0]);
        tap(r[2], 1);
        // A pushed rune sits at local y 0.01; a second tap on it brings it back to 0.
        Assert.Equal(0.01f, local(r[2], 1), 4);
        tap(r[2], 1);
        Assert.Equal(0, local(r[2], 1), 4);
        tap(r[1], 1);
        // Tapping rune 1 leaves all four runes at 0.01, rune 3 included though it was never
        // tapped, and the game finishes.
        r.ForEach(t => Assert.Equal(0.01f, local(t, 1), 4));
        done(g);
    }

    GroundGame ground()
    {
        return game<GroundGame>(g =>
        {
            g.allBtn = pieces<ColorBtn>(5);
            g.allChong = new ChongInfo[5];
            g.allLine = new LineRenderer[5];
            int[] rows = { 0, 0, 3, 3, 4 };
            for (int i = 0; i < 5; i++)
            {
                g.allChong[i] = Level.node("Peg" + i, null, new Vector3(i, -4, 10)).AddComponent<ChongInfo>();
                g.allChong[i].tary = rows[i];
                g.allLine[i] = Level.node("Line" + i, null, Vector3.zero).AddComponent<LineRenderer>();
            }
            g.upAndDownPos = Level.node("Lift", null, Vector3.zero).transform;
            g.chongPosItem = Level.node("Grid", null, new Vector3(0, -20, 10)).transform;
        });
    }

    // Goal rows 0,0,3,3,4. Each digit presses a colour: the first press picks its loop, the next
    // ones move the loop's pegs a cell; colour 3 before its peg has come in does nothing.
    [Fact]
    public void GroundPegsGoRoundTheirLoopsOneAfterAnother()
    {
        GroundGame g = ground();
        Host.RunFor(3);
        tap(g.allBtn[3], 0.5f);
        Assert.False(g.allLine[3].gameObject.activeSelf);
        foreach (string phase in new[] { "00000", "111111", "1111111122211", "3333333", "222244422444" })
        {
            foreach (char c in phase)
            {
                // c - '0' turns a digit into its button index, so '4' presses allBtn[4]; each
                // press waits 0.9 s and each phase ends with 3 s more.
                tap(g.allBtn[c - '0'], 0.9f);
            }
            Host.RunFor(3);
        }
        Assert.Equal(new Vector3(-12, 0.007f, 9.2f), g.allChong[4].transform.localPosition);
        Assert.Equal(new Vector3(-6, 0.007f, 6.9f), g.allChong[2].transform.localPosition);
        done(g);
    }

    MatchGame match()
    {
        return game<MatchGame>(g =>
        {
            // Sixteen tiles in four rows of four; every edge value starts at 0 except edge 1 of
            // tile 0, so tile 0 holds the only non-zero edge.
            g.allItem = pieces<MatchItem>(16, 4);
            Array.ForEach(g.allItem, m => m.typeArr = new int[4]);
            g.allItem[0].typeArr[1] = 1;
        });
    }

    // Tile 0 shows edge 1 to its neighbour; two quarter turns put it on the outer side. The second
    // tap lands while the tile still turns, and the tile ends where its edges say.
    [Fact]
    public void MatchTilesTurnedUntilTheEdgesMatchFinish()
    {
        MatchGame g = match();
        MatchItem t = g.allItem[0];
        // The first tap gets no wait, so the second comes while tile 0 is still turning; the game
        // is not finished in between.
        tap(t, 0);
        Assert.False(g.hasFinish);
        tap(t, 1);
        // Two quarter turns moved the 1 from index 1 to index 3 and left the tile at y 180.
        Assert.Equal(new[] { 0, 0, 0, 1 }, t.typeArr);
        Assert.Equal(180, t.transform.localEulerAngles.y, 2);
        done(g);
        // A tap after the finish does not turn the tile any further.
        tap(t, 1);
        Assert.Equal(180, t.transform.localEulerAngles.y, 2);
    }

    MoveCubeGridGame cube()
    {
        return game<MoveCubeGridGame>(g =>
        {
            g.allMoveItem = pieces<CubeGridItem>(9, 3);
            // The centre holder becomes the hole: its tile is destroyed and slot 4 set to null, so
            // the grid has exactly one gap.
            g.emptyT = g.allMoveItem[4].transform.parent;
            UnityEngine.Object.Destroy(g.allMoveItem[4].gameObject);
            g.allMoveItem[4] = null;
        });
    }

    [Fact]
    public void CubeGridSlidesTilesNextToTheHoleUntilSorted()
    {
        MoveCubeGridGame g = cube();
        CubeGridItem[] t = g.allMoveItem;
        Vector3 at = t[1].transform.position;
        tap(t[1], 0.6f);
        Assert.Equal(at, t[1].transform.position);
        // These twenty taps slide tiles into the gap one by one until each tile sits at its own
        // holder.
        foreach (int i in new[] { 8, 0, 3, 8, 6, 5, 7, 2, 8, 6, 5, 7, 2, 5, 7, 1, 0, 3, 6, 7 })
        {
            tap(t[i], 0.6f);
        }
        for (int i = 0; i < 9; i++)
        {
            // t[4] is null, so ?? falls back to emptyT, which is holder 4, and the hole itself
            // must end back at the centre.
            Assert.Equal(board.GetChild(i).position, t[i]?.transform.position ?? g.emptyT.position);
        }
        done(g);
    }

    MovePlaneGame plane()
    {
        return game<MovePlaneGame>(g =>
        {
            PlaneItem[] p = pieces<PlaneItem>(9, 3);
            // C# ranges exclude their end, so 0..3 is pieces 0, 1 and 2: one row of three per
            // array.
            g.allItem0 = p[0..3];
            g.allItem1 = p[3..6];
            g.allItem2 = p[6..9];
            // Out lies one step right of holder 8: holder 8 is column 2, row 2, at x (2-2)*1.5 =
            // 0, y (1-2)*1.5 = -1.5, and Out is at x 1.5, y -1.5.
            g.emptyT = Level.node("Out", board, new Vector3(1.5f, -1.5f, 10)).transform;
            // A collider placed far above the board; the test checks that it is enabled once the
            // puzzle is solved.
            g.seeBoxTop = Level.node("Top", null, new Vector3(0, 30, 10)).AddComponent<BoxCollider>();
        });
    }

    [Fact]
    public void PlaneSpareGoesOutTheTilesSlideAndTheSpareComesBack()
    {
        MovePlaneGame g = plane();
        PlaneItem[] t = new PlaneItem[9];
        // t is indexed by tarIndex, so t[k] is the tile whose target is holder k, whatever row
        // array it came from.
        foreach (PlaneItem p in g.allItem0.Concat(g.allItem1).Concat(g.allItem2))
        {
            t[p.tarIndex] = p;
        }
        Vector3 at = t[6].transform.position;
        tap(t[6], 0.6f);
        Assert.Equal(at, t[6].transform.position);
        foreach (int i in new[] { 8, 7, 5, 2, 4, 3, 1, 6, 7, 5, 2, 4, 0, 2, 4, 1, 3, 0, 1, 4, 5, 8 })
        {
            tap(t[i], 0.6f);
        }
        for (int i = 0; i < 9; i++)
        {
            // Every tile, the spare included, ends at its target holder.
            Assert.Equal(board.GetChild(i).position, t[i].transform.position);
        }
        Assert.True(g.seeBoxTop.enabled);
        done(g);
    }

    MoveItemGame moveItem()
    {
        return game<MoveItemGame>(g =>
        {
            g.allTransfor = new List<Transform>(pieces<Transform>(8, 4, "Slot"));
            g.allItemTransfor = new List<Transform>();
            // Slot i gets the tile named Tile + start[i]: slot 0 holds Tile4 and slot 5 holds
            // Tile5.
            int[] start = { 4, 2, 0, 6, 7, 5, 1, 3 };
            for (int i = 0; i < 8; i++)
            {
                g.allTransfor[i].tag = Tags.actionItem;
                // Tiles are not parented to their slots, only placed at the slot's position, so
                // the checks below compare positions.
                g.allItemTransfor.Add(Level.node("Tile" + start[i], null, g.allTransfor[i].position).transform);
            }
            g.endItem = Level.node("Gem", board, new Vector3(0, -4, 10)).transform;
        });
    }

    // Slot 0 is not next to the empty slot 5; then the empty goes 5-6-7-1-0-3-4-5.
    [Fact]
    public void MoveItemTilesRoundTheTrackToTheirSlotsRaiseTheGem()
    {
        MoveItemGame g = moveItem();
        tap(g.allTransfor[0], 1.1f);
        // Slot 0 still holds Tile4, so the first tap moved nothing.
        Assert.Equal("Tile4", g.allItemTransfor[0].name);
        foreach (int i in new[] { 6, 7, 1, 0, 3, 4, 5 })
        {
            tap(g.allTransfor[i], 1.1f);
        }
        // The extra 0.6 s lets the last slide settle before positions are compared.
        Host.RunFor(0.6f);
        // Expected tile number per slot after the run: index i is the slot, the value is the
        // number in the tile's name.
        int[] pass = { 6, 4, 0, 7, 1, 5, 3, 2 };
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal("Tile" + pass[i], g.allItemTransfor[i].name);
            Assert.Equal(g.allTransfor[i].position, g.allItemTransfor[i].position);
        }
        // The gem rises to a local z between 0.05 and 0.08 once every tile is in its slot.
        Assert.InRange(local(g.endItem, 2), 0.05f, 0.08f);
        done(g);
    }

    PushGame push()
    {
        return game<PushGame>(g => g.allItem = pieces<PushItem>(4));
    }

    // The right order without the clue lifts the stones again; with it the game finishes.
    [Fact]
    public void PushStonesInOrderFinishOnlyWithTheWuShiClue()
    {
        PushGame g = push();
        for (int round = 0; round < 2; round++)
        {
            foreach (int i in new[] { 1, 2, 0, 3 })
            {
                tap(g.allItem[i]);
            }
            Host.RunFor(1.2f);
            // round * 0.009 is 0 in round 0, without the clue, when stone 2 is back at y 0, and
            // 0.009 in round 1.
            Assert.Equal(round * 0.009f, local(g.allItem[2], 1), 4);
            // The clue is added after the check, so round 0 runs without it and round 1 with it.
            GameInfo.addGameInfo(GameInfo.seeWushi);
        }
        done(g);
    }

    QubeGame qube()
    {
        QubeGame g = game<QubeGame>(x =>
        {
            x.allItem = pieces<QubeItem>(4);
            x.allObj = new GameObject[4];
            x.allPrefabObj = new Sprite[4];
            for (int i = 0; i < 4; i++)
            {
                x.allObj[i] = Level.node("Tool" + i, null, Vector3.zero);
                x.allPrefabObj[i] = new Sprite();
            }
        });
        // Tools go into the inventory after the load, with ids 1 to 4, one more than the piece
        // index they fit.
        for (int i = 0; i < 4; i++)
        {
            level.inventory.pickUpItemBySave(g.allPrefabObj[i], i + 1);
        }
        return g;
    }

    void pick(int tool)
    {
        // Taps the inventory slot holding the given id; if no slot holds it, Array.Find returns
        // null and reading gameObject throws.
        Host.Tap(Array.Find(level.inventory.allItem, s => s.id == tool).gameObject);
    }

    [Fact]
    public void QubeTakesToolsOneAndTwoFirstThenAnyTwo()
    {
        QubeGame g = qube();
        tap(g.allItem[0]);
        // Item 0 tapped with no tool selected shows nothing.
        Assert.False(g.allObj[0].activeSelf);
        foreach (int i in new[] { 0, 1, 3, 2 })
        {
            // Tool i+1 goes to item i; item 3 gets tool 4 before item 2 gets tool 3, an order the
            // test name allows once tools 1 and 2 are in.
            pick(i + 1);
            tap(g.allItem[i]);
        }
        // The last tool's object appears at item 3, whose collider is then off, and inventory slot
        // 0 is emptied to id -1.
        Assert.True(g.allObj[3].activeSelf);
        Assert.Equal(g.allItem[3].transform.position, g.allObj[3].transform.position);
        Assert.False(g.allItem[3].GetComponent<BoxCollider>().enabled);
        Assert.Equal(-1, level.inventory.allItem[0].id);
        done(g);
    }

    UpAndDownGame upAndDown()
    {
        UpAndDownGame g = game<UpAndDownGame>(x =>
        {
            x.allFace = pieces<FaceDragItem>(5);
            foreach (FaceDragItem f in x.allFace)
            {
                // Each face starts at local (0, -1, 0) and its filter, a sibling under the same
                // holder, at (0, 0, 2).
                f.transform.localPosition = new Vector3(0, -1, 0);
                f.connItem = Level.node("Filter", f.transform.parent, Vector3.zero).transform;
                f.connItem.localPosition = new Vector3(0, 0, 2);
            }
            // level is already set here because game<T> assigns it before calling the builder; the
            // game waits for condition 1, which the help item's nextItems provide.
            Level4TeshuAn0 help = level.item<Level4TeshuAn0>("Help", level.start, new Vector3(0, 0, 40));
            help.initItem = x.allFace;
            help.nextItems = new ActionItem[] { x };
            x.needCondition = 1;
            x.turnOnNow = true;
        });
        // 1.6 s lets the help item's sequence finish before any drag.
        Host.RunFor(1.6f);
        return g;
    }

    void drag(Component c, int steps)
    {
        Vector2 at = Level.screen(c);
        // Drags vertically from the piece's screen point by steps times a fixed pixel length,
        // passing 10 to Host.Drag, then waits 0.6 s; the sign of steps sets the direction.
        Host.Drag(at, at + new Vector2(0, steps * 29.93f), 10);
        Host.RunFor(0.6f);
    }

    // The help button sets the faces to 2..6; a face drags its linked faces as far as all can go.
    [Fact]
    public void UpAndDownFacesDraggedToIndexThreeFinish()
    {
        UpAndDownGame g = upAndDown();
        FaceDragItem[] f = g.allFace;
        drag(f[3], -3);
        Assert.Equal(new[] { 0, 3, 2, 3, 4 }, f.Select(x => x.curIndex));
        drag(f[2], 2);
        drag(f[4], -4);
        drag(f[0], 3);
        Assert.All(f, x =>
        {
            Assert.Equal(3, x.curIndex);
            // The sum stays at the starting (0, -1, 0) + (0, 0, 2), so a face and its filter have
            // moved by opposite amounts.
            Assert.Equal(new Vector3(0, -1, 2), x.transform.localPosition + x.connItem.localPosition);
        });
        // Two steps are saved: the help item and the game.
        done(g, "1|1");
    }

    UpDownBoxGame box()
    {
        UpDownBoxGame g = game<UpDownBoxGame>(x =>
        {
            x.allItem = pieces<BoxItem>(9, 3);
            BoxItem b = x.allItem[4];
            // Only the centre tile gets lid parts and a key; the other eight are plain tiles.
            b.up = Level.node("Up", b.transform, b.transform.position).transform;
            b.down = Level.node("Down", b.transform, b.transform.position).transform;
            b.left = Level.node("Left", b.transform, b.transform.position).transform;
            b.right = Level.node("Right", b.transform, b.transform.position).transform;
            b.getItem = Level.node("Key", b.transform, b.transform.position).transform;
            // The key pickup is built hidden and waits for condition 1 with turnOnNow; the test
            // later checks it is enabled.
            b.pickUpItem = level.item<ActionItem>("KeyPick", null, new Vector3(0, 30, 0), "0", false);
            b.pickUpItem.needCondition = 1;
            b.pickUpItem.turnOnNow = true;
        });
        Host.RunFor(1.2f);
        return g;
    }

    [Fact]
    public void UpDownBoxTilesAllDownOpenTheBoxAndLiftItsItem()
    {
        UpDownBoxGame g = box();
        BoxItem[] t = g.allItem;
        // All nine tiles start raised at local z 0.05.
        Assert.All(t, b => Assert.Equal(0.05f, local(b, 2), 4));
        tap(t[1]);
        // With tile 1 tapped, one tap on tile 6 leaves it at 0.05; the next, given 3 s, ends with
        // every tile at 0.03 and the box open.
        tap(t[6], 1);
        Assert.Equal(0.05f, local(t[6], 2), 4);
        tap(t[6], 3);
        Assert.All(t, b => Assert.Equal(0.03f, local(b, 2), 4));
        Assert.Equal(new Vector3(90, 0, 0), t[4].left.localEulerAngles);
        Assert.Equal(0.059f, local(t[4].getItem, 2), 4);
        Assert.True(t[4].pickUpItem.enabled);
        done(g);
    }

    UpDownZhuGame zhu()
    {
        UpDownZhuGame g = game<UpDownZhuGame>(x =>
        {
            // Nineteen pillars in rows of five; the last row holds pillars 15 to 18.
            x.allItem = pieces<ZhuItem>(19);
            EndKeyC1GameAn1 key = level.item<EndKeyC1GameAn1>("KeyIn", level.start, new Vector3(0, 0, 40));
            // The key item stands in the start view and points at the game, which waits for
            // condition 1 from the key's nextItems.
            key.game = x;
            key.seeBossGame = Level.node("Boss", null, new Vector3(0, 30, 0)).AddComponent<BoxCollider>();
            key.nextItems = new ActionItem[] { x };
            x.needCondition = 1;
            x.turnOnNow = true;
        });
        // 2.1 s lets the key item's sequence finish before the first tap.
        Host.RunFor(2.1f);
        return g;
    }

    [Fact]
    public void UpDownZhuPillarsAllDownFinish()
    {
        UpDownZhuGame g = zhu();
        ZhuItem[] t = g.allItem;
        Assert.All(t, z => Assert.Equal(0.0212f, local(z, 2), 4));
        tap(t[1]);
        tap(t[6], 1.1f);
        // Pillar 6 is up after its tap; the four taps that follow, 1.2 s apart, bring every pillar
        // down to z 0.
        Assert.True(t[6].isUp);
        foreach (int i in new[] { 6, 10, 15, 18 })
        {
            tap(t[i], 1.2f);
        }
        Assert.All(t, z => Assert.Equal(0, local(z, 2), 4));
        done(g, "1|1");
    }

    PingHengGame pingHeng()
    {
        PingHengGame g = game<PingHengGame>(x =>
        {
            // Six holes in one row (cols 6): hole i sits at x (i-2)*1.5, so hole 0 at -3, hole 2
            // at 0 and hole 5 at 4.5.
            x.allHoll = pieces<HollItem>(6, 6);
            // n[0] to n[6] fill gan, the two hook positions, the two hooks, fama1 and fama2 in
            // that order.
            Transform[] n = Enumerable.Range(0, 7).Select(i => Level.node("Beam" + i, board, new Vector3(i, -4, 10)).transform).ToArray();
            x.gan = n[0];
            x.leftGouPos = n[1];
            x.rightGouPos = n[2];
            x.leftGou = n[3];
            x.rightGou = n[4];
            x.fama1 = n[5].gameObject;
            x.fama2 = n[6].gameObject;
            x.Item1 = new Sprite();
            x.Item2 = new Sprite();
            x.seeUpPos = Level.node("Up", null, new Vector3(0, 30, 0)).AddComponent<BoxCollider>();
        });
        // The two weight sprites enter the inventory as ids 4 and 5 after the load.
        level.inventory.pickUpItemBySave(g.Item1, 4);
        level.inventory.pickUpItemBySave(g.Item2, 5);
        return g;
    }

    [Fact]
    public void PingHengBothWeightsHungFromTheInventoryBalanceTheBeam()
    {
        PingHengGame g = pingHeng();
        HollItem[] h = g.allHoll;
        pick(4);
        tap(h[0], 1.1f);
        Assert.Equal(h[0].transform.position, g.fama1.transform.position);
        Assert.False(g.hasFinish);
        // A second tap on hole 0 takes fama1 off again, and tool 4 can then be picked again for
        // hole 5.
        tap(h[0], 0.7f);
        Assert.False(g.fama1.activeSelf);
        pick(4);
        tap(h[5]);
        pick(5);
        tap(h[2], 1.1f);
        // With tool 4 at hole 5 and tool 5 at hole 2, gan ends at local y 0 and inventory slot 0
        // is empty.
        Assert.Equal(0, g.gan.localEulerAngles.y, 3);
        Assert.Equal(-1, level.inventory.allItem[0].id);
        done(g);
    }

    [Fact]
    public void AllDunAndZhuanLionFinishThroughAFinishItem()
    {
        ActionItem dun = null, lion = null, coin = null;
        Level.load(2, l =>
        {
            level = l;
            dun = l.item<AllDunGame>("Dun", l.start, new Vector3(-1, 0, 5));
            lion = l.item<ZhuanLionGame>("Lion", l.start, new Vector3(1, 0, 5));
            coin = l.item<PickUpItem>("Coin", l.start, new Vector3(0, -1, 5), "0", false);
            FinishItem f = l.item<FinishItem>("Finisher", null, Vector3.zero, "0", false);
            // f lists dun and lion in needFinish; once the coin tap turns f on, both end up
            // finished.
            f.needFinish = new[] { dun, lion };
            f.needCondition = 1;
            f.turnOnNow = true;
            coin.nextItems = new ActionItem[] { f };
        });
        tap(dun);
        // The hint marker goes to dun, and the earlier tap on dun did not finish it.
        level.tap("Hint");
        Assert.Equal(level.inventory.worldPosToScreen(dun.transform.position), level.marker().transform.position);
        Assert.False(dun.hasFinish);
        tap(coin, 1);
        Assert.True(lion.hasFinish);
        done(dun, "1|1");
    }

    // A game whose condition is not met yet has switched its pieces off (a script switched off
    // still gets OnMouseDown).
    [Fact]
    public void PiecesOfAGameNotOnYetIgnoreTaps()
    {
        // Set before both builds, so every game built below waits for a condition nothing in this
        // test meets.
        condition = 1;
        CubeGridItem t = cube().allMoveItem[8];
        Vector3 at = t.transform.position;
        tap(t, 0.6f);
        Assert.Equal(at, t.transform.position);
        // push() follows without a Play.reset and with condition still 1; stone 0 stays at local y
        // 0.
        PushItem s = push().allItem[0];
        tap(s, 0.6f);
        Assert.Equal(0, local(s, 1));
    }

    // Each puzzle's hint (GameManager calls its showTip for one tip) solves it and saves the step,
    // then opens input again, unless the game keeps it locked on a solve by hand too (the sequence
    // after it opens it).
    [Fact]
    public void HintsSolveEachPuzzleForOneTip()
    {
        // Games in this list keep input locked after their hinted solve; for all others
        // allCanNotTouch is false again after 2 s.
        Type[] locked = { typeof(FuWenGame), typeof(GroundGame), typeof(PushGame), typeof(UpDownZhuGame), typeof(PingHengGame) };
        // Each builder returns a subtype of ActionItem, which the method-group conversion to
        // Func<ActionItem> allows.
        foreach (Func<ActionItem> build in new Func<ActionItem>[] { corner, fuwen, ground, match, cube, plane, moveItem, push, qube, upAndDown, box, zhu, pingHeng })
        {
            // Reset before each build, so every puzzle starts from the same saved steps and tip
            // count.
            Play.reset();
            ActionItem g = build();
            // One hint solves the puzzle and leaves TipNum at 4 for every puzzle.
            level.tap("Hint", 2);
            Assert.True(g.hasFinish, g.GetType().Name);
            Assert.StartsWith("1", level.save());
            Assert.Equal(4, Data.instance.TipNum);
            Host.RunFor(2);
            // == on two bools needs allCanNotTouch to be true exactly for the listed types; the
            // type name is the failure message.
            Assert.True(locked.Contains(g.GetType()) == level.manager.allCanNotTouch, g.GetType().Name);
        }
        Assert.Empty(Host.errors);
    }
}
