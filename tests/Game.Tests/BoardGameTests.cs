/*
 * Plays five puzzle components through scripted levels the way a player would. Each test builds a
 * level with Level.load and a setup callback that wires scene nodes into the puzzle's fields, then
 * drives taps, presses, moves and frames through Host and checks positions, active flags and the
 * level's save string. Play.reset runs in the constructor and again with a seed in the board and
 * gear builders, so the games' random choices repeat from run to run. The eye, sticks, gears and
 * boxes fields are filled inside the setup callbacks, and the helpers that read them need the
 * matching builder to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardGameTests
{
    public BoardGameTests()
    {
        // xUnit creates a new instance for every test, so this resets shared play state before
        // each one; builders that need a fixed seed reset again.
        Play.reset();
    }

    /// <summary>
    /// Takes the arguments in the order name, position, optional parent, unlike Level.node, and
    /// returns only the transform.
    /// </summary>
    static Transform node(string name, Vector3 at, Transform parent = null)
    {
        return Level.node(name, parent, at).transform;
    }

    /// <summary>
    /// Builds n nodes named name0 to name(n-1), all at the origin with no parent; for example,
    /// nodes("Stick", 4) gives Stick0 to Stick3.
    /// </summary>
    static Transform[] nodes(string name, int n)
    {
        Transform[] all = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            all[i] = node(name + i, Vector3.zero);
        }
        return all;
    }

    EyeGame eye;
    GunziContr sticks;
    /// <summary>
    /// Keeps each piece in its original order so the test can still find piece i after the game
    /// moves pieces between cells and entries of allItemTransform.
    /// </summary>
    Transform[] pieces = new Transform[10];

    Level eyeBoard(int seed)
    {
        Play.reset(null, seed);
        return Level.load(4, l =>
        {
            Game2OnTeshu1 table = l.item<Game2OnTeshu1>("Table", null, new Vector3(0, 9, 9));
            table.cameraPos = l.viewpoint("Board", new Vector3(0, -9, 9), new Vector3(0, 0, 0.5f), new Vector3(0, 0, 6));
            eye = table.game = l.item<EyeGame>("Eye", null, new Vector3(0, 9, 9));
            table.nextItems = new ActionItem[] { eye };
            eye.needCondition = 1;
            eye.turnOnNow = true;
            eye.allPosTransform = new List<Transform>();
            // Lays out 31 cells in rows of six: x = (i % 6 - 2.5) * 0.8 and y = 1.6 - (i / 6) *
            // 0.8 with integer division. Cell 7 gives x -1.2, y 0.8; cell 30 gives x -2.0, y -2.4
            // and gets no collider, so it can never be tapped.
            for (int i = 0; i <= 30; i++)
            {
                Transform cell = node("posItem" + i, new Vector3((i % 6 - 2.5f) * 0.8f, 1.6f - i / 6 * 0.8f, 6));
                if (i < 30)
                {
                    cell.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.7f;
                }
                eye.allPosTransform.Add(cell);
            }
            // Parents the ten pieces on cells 0 to 9 with odd indices and even indices tagged
            // differently, so the two sides alternate along the row; they start hidden.
            for (int i = 0; i < 10; i++)
            {
                pieces[i] = eye.allItemTransform[i] = node("Piece" + i, eye.allPosTransform[i].position, eye.allPosTransform[i]);
                pieces[i].tag = i % 2 == 1 ? Tags.fangchuiItem : Tags.diaoxiangItem;
                pieces[i].gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material(null), new Material(null) };
                pieces[i].gameObject.SetActive(false);
            }
            sticks = eye.gunziContr = node("Sticks", new Vector3(0, -2.6f, 6)).gameObject.AddComponent<GunziContr>();
            sticks.gameObject.AddComponent<BoxCollider>();
            sticks.allItem = nodes("Stick", 4);
            sticks.gameObject.SetActive(false);
            eye.myNum = node("MyNum", Vector3.zero);
            eye.enNum = node("EnNum", Vector3.zero);
            eye.myWinShow = System.Array.ConvertAll(nodes("MyHome", 5), t => t.gameObject);
            eye.aiWinShow = System.Array.ConvertAll(nodes("AiHome", 5), t => t.gameObject);
        });
    }

    /// <summary>
    /// Counts the inactive objects in shows; the test reads five inactive objects on myWinShow as
    /// the player's finish.
    /// </summary>
    int home(GameObject[] shows)
    {
        return System.Array.FindAll(shows, g => !g.activeSelf).Length;
    }

    // The table shows the board; the player throws the sticks and moves the frontmost piece
    // it may, the one on cell 1 only when no other may; the computer wins first while that piece
    // still stands on cell 1 (the board is laid out again), then the player wins.
    [Fact]
    public void RaceGameResetsOnTheComputersWinAndFinishesOnThePlayers()
    {
        Level level = eyeBoard(80);
        Assert.False(sticks.gameObject.activeSelf || pieces[0].gameObject.activeSelf);
        // Gives the table 2.2 seconds to bring up the sticks and pieces before the first throw.
        Host.RunFor(2.2f);
        Assert.True(sticks.gameObject.activeSelf && pieces[9].gameObject.activeSelf);
        // The save string holds one flag per step: the table is done and the eye game is not.
        Assert.Equal("1|0", level.save());
        List<Transform> cells = eye.allPosTransform;
        Level.tap(sticks, 2.1f);
        // An empty cell takes no tap.
        Level.tap(cells[29]);
        Assert.True(eye.canMove);
        int ai = 0, resets = 0;
        // The 60000-frame cap makes a game that never ends fail the count checks instead of
        // hanging the run.
        for (int f = 0; f < 60000 && !eye.hasFinish; f++)
        {
            if (eye.canMove)
            {
                // Walks down from cell 29 to the highest cell with an enabled collider other than
                // 1. For example, with only cells 1 and 4 enabled it taps 4; with only cell 1
                // enabled, at falls to -1 and cell 1 is tapped.
                int at = 29;
                while (at >= 0 && (at == 1 || !cells[at].GetComponent<BoxCollider>().enabled))
                {
                    at--;
                }
                Level.tap(cells[at < 0 ? 1 : at]);
            }
            else if (sticks.canClick)
            {
                Level.tap(sticks);
            }
            Host.Frame();
            // A drop of the computer's inactive count from 4 straight to 0 in one frame marks the
            // board being laid out again.
            if (ai == 4 && home(eye.aiWinShow) == 0)
            {
                resets++;
                // Waits out the layout before checking where each piece ended up.
                Host.RunFor(1);
                Assert.Equal(0, home(eye.myWinShow));
                for (int i = 0; i < 10; i++)
                {
                    int cell = cells.IndexOf(pieces[i].parent);
                    // A piece may come back on a different cell of its own parity, which is why
                    // the cell is looked up with IndexOf rather than expected at index i.
                    Assert.True(cell < 10 && cell % 2 == i % 2 && pieces[i].gameObject.activeSelf, "piece " + i);
                    Assert.Equal(Vector3.zero, pieces[i].localPosition);
                    Assert.Same(pieces[i], eye.allItemTransform[cell]);
                }
                // Ten distinct parents means no two pieces share a cell after the layout.
                Assert.Equal(10, new HashSet<Transform>(System.Array.ConvertAll(pieces, p => p.parent)).Count);
            }
            // Updated after the check, so on the next frame ai holds this frame's count.
            ai = home(eye.aiWinShow);
        }
        Assert.Equal(1, resets);
        Assert.Equal("1|1", level.save());
        Assert.Equal(5, home(eye.myWinShow));
        Assert.Empty(Host.errors);
    }

    QiziGame gears;

    /// <summary>
    /// Lays out the gear ring in level 5 with a fixed seed; the test reads target spots from
    /// gears.basePos.
    /// </summary>
    Level gearRing(int seed)
    {
        Play.reset(null, seed);
        return Level.load(5, l =>
        {
            gears = l.item<QiziGame>("Gears", l.start, new Vector3(0, 9, 9));
            gears.center = node("Hole", new Vector3(0, 0, 60));
            gears.plan = node("Plan", new Vector3(0, 0, 6.05f), node("Base", new Vector3(0.079f, -0.368f, 6.29f)));
            // The plan gets a 20 by 20 collider only 0.01 thick, reaching far past the ring.
            gears.plan.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 20, 0.01f);
            gears.allDragItem = new DragItem[10];
            for (int i = 0; i < 10; i++)
            {
                // Gears 0 to 4 sit on the outer ring at radius 2.4 and gears 5 to 9 on the inner
                // ring at 1.2, at 90 + 72 * (i % 5) degrees. Gear i and gear i + 5 therefore share
                // a direction: gear 1 is outer at 162 degrees and gear 6 is inner at the same
                // angle.
                float a = (90 + 72 * (i % 5)) * Mathf.Deg2Rad, r = i < 5 ? 2.4f : 1.2f;
                Transform gear = node("Gear" + i, new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), 6));
                gear.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.1f);
                gear.tag = Tags.actionItem;
                gears.allDragItem[i] = gear.gameObject.AddComponent<DragItem>();
            }
        });
    }

    /// <summary>
    /// WorldToScreenPoint returns a Vector3; the implicit conversion to Vector2 drops its depth.
    /// </summary>
    static Vector2 screen(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    // Presses the gear on spot path[0] and drags it through the spots of path, a little past each.
    void dragGear(float part, params int[] path)
    {
        Vector2 at = screen(gears.basePos[path[0]]);
        Host.Press(at);
        for (int k = 1; k < path.Length; k++)
        {
            Vector2 from = at, to = screen(gears.basePos[path[k]]);
            // Ends each leg part of the way along it: from screen x 0 to a spot at x 100, part
            // 1.25 stops at 125 and part 0.4 stops at 40. The next leg starts from that point, not
            // from the spot.
            at = to + (to - from) * (part - 1);
            for (int j = 1; j <= 10; j++)
            {
                Host.Move(from + (at - from) * (j / 10f));
            }
        }
        Host.Release();
        // Gives the released gear time to settle on a spot before the caller checks its position.
        Host.RunFor(1.2f);
    }

    // Gears 0 and 1, then 2 and 3 change outer spots by way of the inner ring.
    [Fact]
    public void GearsDraggedRoundTheRingReachTheirSpots()
    {
        Level level = gearRing(1);
        // The test keeps gear transforms by original index, so each gear can be followed to
        // whichever spot it reaches.
        Transform[] g = System.Array.ConvertAll(gears.allDragItem, d => d == null ? null : d.transform);
        // A drag that covers only 40 percent of the way leaves gear 4 on its own spot.
        dragGear(0.4f, 4, 9);
        Assert.Equal(gears.basePos[4], g[4].position);
        dragGear(1.25f, 1, 6, 7);
        Assert.Equal(gears.basePos[7], g[1].position);
        dragGear(1.25f, 0, 5, 6);
        dragGear(1.25f, 7, 6, 5);
        dragGear(1.25f, 3, 8, 9);
        dragGear(1.25f, 2, 7, 8);
        Assert.False(gears.hasFinish);
        dragGear(1.25f, 9, 8, 7);
        // Expected final spots: gear 0 on spot 1, gear 1 on 0, gear 2 on 3, gear 3 on 2, and gear
        // 4 back on 4.
        int[] spot = { 1, 0, 3, 2, 4 };
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(gears.basePos[spot[i]], g[i].position);
        }
        Assert.True(gears.hasFinish);
        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(gears.plan == null);
        Assert.Equal("1", level.save());
    }

    Lvl8QiziGame boxes;

    /// <summary>
    /// Cell (row, col) lies at local (-0.31 * col, -0.3 * row, 0) on the board; for example,
    /// grid(1, 2) maps local (-0.62, -0.3, 0) to the screen.
    /// </summary>
    Vector2 grid(int row, int col)
    {
        return screen(boxes.transform.TransformPoint(new Vector3(col * -0.31f, row * -0.3f, 0)));
    }

    /// <summary>
    /// The pointer stays pressed; each call moves to one cell and lets 0.3 seconds pass.
    /// </summary>
    void step(int row, int col)
    {
        Host.Move(grid(row, col));
        Host.RunFor(0.3f);
    }

    /// <summary>
    /// After a reset, every box must be a direct child of the board again and sit exactly on its
    /// idx/idy cell.
    /// </summary>
    void boxesHome()
    {
        foreach (QiziInfo box in boxes.initData)
        {
            Assert.Same(boxes.transform, box.transform.parent);
            Assert.Equal(new Vector3(box.idx * -0.31f, box.idy * -0.3f, 0), box.transform.localPosition);
        }
    }

    // Box 3 (open on the left) is carried through box 5 (open left and right), which stays
    // behind, to row 1, column 5. Before that, box 5 is carried up and the Reset button puts it back.
    [Fact]
    public void MarkerCarriesTheBoxToItsCellAndResetPutsEveryBoxBack()
    {
        Level level = Level.load(6, l =>
        {
            boxes = l.item<Lvl8QiziGame>("Boxes", l.start, new Vector3(0.8f, 0.3f, 3));
            BoxCollider board = boxes.GetComponent<BoxCollider>();
            board.center = new Vector3(-0.8f, -0.3f, 0.02f);
            board.size = new Vector3(3, 2, 0.01f);
            boxes.curItem = node("Marker", new Vector3(0.49f, 0, 2.9887f), boxes.transform);
            boxes.curItem.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.25f, 0.25f, 0.005f);
            boxes.baseInfo = boxes.curItem.gameObject.AddComponent<QiziInfo>();
            boxes.initData = new QiziInfo[8];
            // Entry i of rows and cols places box i, so box 3 sits at row 1, column 2 and box 5
            // beside it at row 1, column 3.
            int[] rows = { 1, 2, 2, 1, 0, 1, 0, 2 }, cols = { 0, 3, 1, 2, 4, 3, 5, 5 };
            for (int i = 0; i < 8; i++)
            {
                QiziInfo box = boxes.initData[i] = node("Box" + i, Vector3.zero, boxes.transform).gameObject.AddComponent<QiziInfo>();
                box.idx = cols[i];
                box.idy = rows[i];
                box.transform.localPosition = new Vector3(box.idx * -0.31f, box.idy * -0.3f, 0);
                box.level = 1;
            }
            boxes.initData[3].wallArr = new[] { 1, 1, 1, 0 };
            boxes.initData[5].wallArr = new[] { 1, 0, 1, 0 };
            boxes.initData[5].level = 2;
        });
        Transform marker = boxes.curItem, box5 = boxes.initData[5].transform;
        // The marker is pressed on cell (1, 1); jumping straight to (1, 3) without crossing (1, 2)
        // leaves it on (1, 1), at a depth of -0.0113.
        Host.Press(grid(1, 1));
        step(1, 3);
        Assert.Equal(new Vector3(-0.31f, -0.3f, -0.0113f), marker.localPosition);
        step(1, 2);
        step(1, 3);
        step(0, 3);
        Host.Release();
        // Read through InverseTransformPoint because box 5 may be reparented while it is carried;
        // local (-0.93, 0, 0) is row 0, column 3.
        Assert.Equal(new Vector3(-0.93f, 0, 0), boxes.transform.InverseTransformPoint(box5.position));
        // The Reset tap waits 1.2 seconds, then every box and the marker must be back on their
        // starting cells.
        level.tap("Reset", 1.2f);
        boxesHome();
        Assert.Equal(new Vector3(-0.31f, -0.3f, -0.0113f), marker.localPosition);

        Host.Press(grid(1, 1));
        for (int col = 2; col <= 5; col++)
        {
            step(1, col);
        }
        Host.Release();
        Assert.True(boxes.hasFinish);
        Assert.Equal("1", level.save());
        // Local (-1.55, -0.3, 0) is row 1, column 5, the far end of the path.
        Assert.Equal(new Vector3(-1.55f, -0.3f, 0), boxes.transform.InverseTransformPoint(boxes.initData[3].transform.position));
        Assert.Equal(new Vector3(-0.93f, -0.3f, 0), box5.localPosition);
    }

    // A soldier beside the corridor at z: its weapon swings about the corridor's axis, down across
    // the path at 15 degrees, up and aside at -45.
    static Transform soldier<T>(float x, float z, float yaw) where T : Component
    {
        // The pivot hangs under a body yawed 90 degrees, starts at -45 on its local x, and carries
        // the swing component; the blade's collider reaches 1.6 units down from 0.8 below it.
        // Names take z so the two soldiers stay distinct.
        Transform pivot = node("Soldier" + z, new Vector3(x, 1.6f, z), node("Body" + z, new Vector3(x, 1.6f, z)));
        pivot.parent.eulerAngles = new Vector3(0, 90, 0);
        pivot.localEulerAngles = new Vector3(-45, yaw, 0);
        Transform blade = node("Blade" + z, Vector3.zero, pivot);
        blade.localPosition = new Vector3(0, -0.8f, 0);
        blade.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 1.6f, 0.2f);
        pivot.gameObject.AddComponent<T>();
        return pivot;
    }

    static void tapWhen(Transform weapon, float angle, DoorItem door)
    {
        // (x - angle + 540) % 360 - 180 gives the signed gap in (-180, 180]; for x 315 and angle
        // -45 it is 900 % 360 - 180 = 0, a match. The test fails if RunUntil reports that the
        // condition never held.
        Assert.True(Host.RunUntil(() => Mathf.Abs((weapon.localEulerAngles.x - angle + 540) % 360 - 180) < 1));
        Level.tap(door, 1.7f);
    }

    // Doors 0 and 1 lead past a soldier; the camera passes door 1 on his strike and is sent
    // back; then all four doors are passed with both soldiers' weapons up.
    [Fact]
    public void CorridorDoorsPassedUnlessASoldierHitsTheCamera()
    {
        SoldierGame game = null;
        Transform hand = null, hand0 = null;
        Level level = Level.load(3, l =>
        {
            game = l.item<SoldierGame>("Corridor", l.start, new Vector3(0, 9, 9));
            game.mainCamera = Camera.main.transform;
            game.endCamera = l.start;
            l.start.gameObject.AddComponent<CameraLookCircle>();
            game.allCameraPos = new Transform[5];
            game.allDoor = new DoorItem[4];
            // Camera stands lie every 4 units along z, from 0 to 16, and door i stands between
            // them at 4 * i + 2; the soldiers at z 6 and 10 flank doors 1 and 2.
            for (int i = 0; i < 5; i++)
            {
                game.allCameraPos[i] = node("Stand" + i, new Vector3(0, 0, 4 * i));
            }
            for (int i = 0; i < 4; i++)
            {
                Transform door = node("Door" + i, new Vector3(0, 0, 4 * i + 2));
                door.gameObject.AddComponent<BoxCollider>();
                game.allDoor[i] = door.gameObject.AddComponent<DoorItem>();
            }
            game.hitBox = node("HitBox", Vector3.zero).gameObject.AddComponent<HitBox>();
            BoxCollider box = game.hitBox.gameObject.AddComponent<BoxCollider>();
            box.size = Vector3.one * 0.5f;
            box.isTrigger = true;
            hand = soldier<HandAndWeapon>(-0.4f, 6, 180);
            hand0 = soldier<HandAndWeapon0>(0.4f, 10, 0);
            hand0.GetComponent<HandAndWeapon0>().snd = hand0.gameObject.AddComponent<AudioSource>();
            game.ciSnd1 = game.gameObject.AddComponent<AudioSource>();
            game.ciSnd2 = game.gameObject.AddComponent<AudioSource>();
            CiItem spike = node("Spike", new Vector3(0, -3, 20)).gameObject.AddComponent<CiItem>();
            spike.rot = node("Spin", new Vector3(0, -3, 20), spike.transform);
            // All six direction fields of the spike share one Tooth node.
            spike.toLeft1 = spike.toLeft2 = spike.toRight1 = spike.toRight2 = spike.toUp = spike.toDown = node("Tooth", new Vector3(0, -3, 20), spike.transform);
            game.allConnItem = new[] { spike };
        });
        DoorItem[] doors = game.allDoor;
        Assert.False(doors[1].gameObject.activeSelf || level.start.GetComponent<CameraLookCircle>().enabled);
        Level.tap(doors[0], 1.3f);
        Assert.Equal(new Vector3(0, 0, 4), Camera.main.transform.position);
        // Passing door 1 on the downswing sends the camera and the hit box back to the origin,
        // shows door 0 again and hides door 1.
        tapWhen(hand, 15, doors[1]);
        Assert.Equal(Vector3.zero, Camera.main.transform.position);
        Assert.Equal(Vector3.zero, game.hitBox.transform.position);
        Assert.True(doors[0].gameObject.activeSelf);
        Assert.False(doors[1].gameObject.activeSelf);

        Level.tap(doors[0], 1.3f);
        tapWhen(hand, -45, doors[1]);
        tapWhen(hand0, -45, doors[2]);
        // Door 3 has no soldier; the 3.3-second wait covers the walk to the last stand at z 16.
        Level.tap(doors[3], 3.3f);
        Assert.Equal(new Vector3(0, 0, 16), Camera.main.transform.position);
        Assert.True(game.hasFinish);
        Assert.Equal("1", level.save());
        Assert.True(game.hitBox == null);
        Assert.True(level.start.GetComponent<CameraLookCircle>().enabled);
        Assert.Equal(new Vector3(0, 0, 16), level.start.cameraPos.position);
        // Checks the spike's spin node at a local z near -0.658, within 0.11.
        Assert.Equal(-0.658f, game.allConnItem[0].rot.localPosition.z, 0.11f);
        Assert.Empty(Host.errors);
    }

    // The stones are swapped into their order, the stone that belongs on a seat tapped first
    // (the last swap, seats 5 and 6, lights the ring on a recheck of a lit stone); every beam
    // lights, the light rises once, the step is saved. A tap during a swap is ignored.
    [Fact]
    public void StonesSwappedUntilEveryBeamLights()
    {
        WuShiGame game = null;
        WuShiItem[] stones = new WuShiItem[8];
        Level level = Level.load(3, l =>
        {
            game = l.item<WuShiGame>("Altar", l.start, new Vector3(0, 9, 9));
            Transform ring = node("Ring", new Vector3(0, 0, 6));
            ring.eulerAngles = new Vector3(-90, 0, 0);
            game.center = node("Light", new Vector3(0, 0, 6.5f), ring);
            game.top = node("Top", new Vector3(0, 2, 6.5f));
            game.beamLineRendererPrefab = Host.Prefab("Beam");
            game.beamLineRendererPrefab.AddComponent<LineRenderer>();
            game.beamStartPrefab = Host.Prefab("BeamStart");
            game.endSnd = game.gameObject.AddComponent<AudioSource>();
            for (int k = 0; k < 8; k++)
            {
                Transform seat = node("Seat" + k, Vector3.zero, ring);
                // Seats lie on radius 2 at 90 - 45 * k degrees in the ring's x-z plane. The ring's
                // -90 degree tilt turns local z into world up, so seat 0 is at the top and seat 2
                // to the right at +x.
                float a = (90 - 45 * k) * Mathf.Deg2Rad;
                seat.localPosition = new Vector3(2 * Mathf.Cos(a), -0.014f, 2 * Mathf.Sin(a));
                Transform stone = node("Stone" + k, seat.position, seat);
                stone.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.6f;
                stones[k] = stone.gameObject.AddComponent<WuShiItem>();
                stones[k].ballPos = stone;
            }
            // The clone lets stones keep each stone by its home seat while game.allItem follows
            // the order on the board.
            game.allItem = (WuShiItem[])stones.Clone();
        });
        Material beams = game.beamLineRendererPrefab.GetComponent<LineRenderer>().sharedMaterial;
        System.IO.StringWriter log = new System.IO.StringWriter();
        Host.logWriter = log;
        bool tried = false;
        for (int p = 0; p < 8; p++)
        {
            // For seat p, taps the stone that belongs there and then the stone now on it, so the
            // two trade places.
            if (game.allItem[p] != stones[p])
            {
                Level.tap(stones[p]);
                Level.tap(game.allItem[p]);
                if (!tried)
                {
                    tried = true;
                    // Array.Find returns the first stone that is in neither seat of this swap; it
                    // is tapped mid-swap and must not change seats.
                    WuShiItem other = System.Array.Find(game.allItem, x => x != stones[p] && x != game.allItem[p]);
                    Vector3 seat = other.transform.parent.position;
                    Level.tap(other, 2.5f);
                    Assert.Equal(seat, other.transform.parent.position);
                }
                Host.RunFor(2.5f);
                Assert.Same(stones[p], game.allItem[p]);
            }
        }
        foreach (WuShiItem stone in stones)
        {
            // Two positions on each stone's line mean every beam is drawn.
            Assert.Equal(2, stone.line.positionCount);
        }
        float offset = beams.mainTextureOffset.x;
        Host.Frame();
        // The shared beam texture scrolls once a frame for each of the eight lit beams.
        Assert.Equal(-8 * Time.deltaTime * 0.8f, beams.mainTextureOffset.x - offset, 3);
        // Gives the light 1.5 seconds to rise from the ring to the top node.
        Host.RunFor(1.5f);
        Assert.Equal(new Vector3(0, 2, 6.5f), game.center.position);
        Assert.True(game.hasFinish);
        Host.logWriter = null;
        // The log captured since the swaps must never contain ResetFinish.
        Assert.DoesNotContain("ResetFinish", log.ToString());
        Assert.Equal("1", level.save());
        Assert.Empty(Host.errors);
    }

    // The relic (tool 4) is picked up and opened from its slot; a tap draws it near and adds
    // the clue; a drag then turns it, but no further than its window.
    [Fact]
    public void RelicInspectedAddsItsClueAndTurnsWithinItsWindow()
    {
        WuShiShow relic = null;
        Level level = Level.load(3, l =>
        {
            PickUpItem find = l.item<PickUpItem>("Relic", l.start, new Vector3(0, -1, 5));
            find.itemid = 4;
            find.Item = new Sprite();
            relic = l.item<WuShiShow>("RelicShow", null, Vector3.zero);
            relic.transform.parent = node("RelicStand", new Vector3(0, 0, 3));
            relic.transform.localPosition = Vector3.zero;
            relic.transform.localEulerAngles = new Vector3(270, 180, 0);
            relic.clickPos = relic.transform;
            find.itemShow = relic.gameObject;
        });
        Assert.False(relic.gameObject.activeSelf);
        // Taps the pickup, the level's first step, and then its first inventory slot, which shows
        // the relic.
        Level.tap(level.steps[0], 0.7f);
        Host.Tap(level.inventory.allItem[0].gameObject);
        Assert.True(relic.gameObject.activeSelf);
        Assert.False(GameInfo.checkGameInfo(GameInfo.seeWushi));
        Level.tap(relic, 1.1f);
        // The tap moves the relic to local (0, 0, -0.277) under its stand and records the clue,
        // which also completes the second step of the save.
        Assert.Equal(new Vector3(0, 0, -0.277f), relic.transform.localPosition);
        Assert.True(GameInfo.checkGameInfo(GameInfo.seeWushi));
        Assert.Equal("1|1", level.save());

        Vector2 at = Level.screen(relic);
        Host.Press(at);
        // Twelve moves of 40 pixels each to the right, all while pressed.
        for (int i = 1; i <= 12; i++)
        {
            Host.Move(at + new Vector2(40 * i, 0));
        }
        Host.Release();
        // 5 degrees a frame from 180; the step that leaves the window is the last.
        Assert.Equal(155, relic.transform.eulerAngles.y, 2);
        // Host must have recorded no errors during the inspection or the turn.
        Assert.Empty(Host.errors);
    }
}
