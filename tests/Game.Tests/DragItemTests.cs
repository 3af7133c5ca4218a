/*
 * Drives draggable, turnable, crankable, dialable, readable and double-clickable items through
 * simulated pointer input, then checks their poses, finish flags, clue records and the saved
 * progress string. Each test builds a level with Level.load and a fill callback, sends input
 * through the drag, circle, crank and spin helpers built on Host, and lets frames pass with
 * Host.RunFor so snaps and animations settle. Several tests then write a progress string to
 * PlayerPrefs and load again with the same fill, which rebinds the captured fields to the new
 * items, to check that finished items are restored without input. Every test ends by requiring
 * Host.errors to be empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Items the player drags, turns, cranks, dials, reads or double-clicks.
public class DragItemTests
{
    public DragItemTests()
    {
        // xUnit builds a new instance for every [Fact], so Play.reset runs ahead of each test
        // rather than once for the class.
        Play.reset();
    }

    // Press at `from`, move by `by` in `steps` frames, release.
    static void drag(Vector2 from, Vector2 by, int steps)
    {
        // The end point is from + by, so drag(p, (-100, 0), 10) releases 100 pixels left of where
        // it pressed.
        Host.Drag(from, from + by, steps);
    }

    // Press at angle `from` on a circle, go `sweep` degrees round it (anticlockwise when positive)
    // in `step` degree steps, release and let a snap settle.
    static void circle(Func<Vector2, Vector2> point, float from, float sweep, float step = 10)
    {
        // The cast truncates, so crank(knob, 40, 5, -300, 30) gives n = 10, and spin(top, 30, 15)
        // gives n = 1 (15 / 10 = 1.5).
        int n = (int)Math.Abs(sweep / step);
        // The loop runs n + 1 times, so the path has n segments and covers both ends of the sweep.
        for (int i = 0; i <= n; i++)
        {
            // The angle is interpolated from the index, not stepped by `step`, so the last point
            // always lands on from + sweep even when n was truncated: for from 5 and sweep -300
            // with n = 10, the points run 5, -25, ... -295.
            float a = (from + sweep * i / n) * Mathf.Deg2Rad;
            // The mapper gets a unit vector and decides where it lands on the screen.
            Vector2 p = point(new Vector2(Mathf.Cos(a), Mathf.Sin(a)));
            if (i == 0) Host.Press(p); else Host.Move(p);
        }
        Host.Release();
        // The release does not wait for the item, so the 0.3 s of frames let a snap finish before
        // the caller checks the pose.
        Host.RunFor(0.3f);
    }

    // On the screen, `r` pixels round the screen point of `c`.
    static void crank(Component c, float r, float from, float sweep, float step = 10)
    {
        // The unit vector is scaled to r pixels, and a positive sweep goes anticlockwise because
        // Unity screen y grows upward.
        circle(v => Level.screen(c) + v * r, from, sweep, step);
    }

    // On the top of a flat pan, 0.4 round its centre in the world x/z plane.
    static void spin(Component c, float from, float sweep)
    {
        // The point is offset 0.4 in world x/z, raised 0.1 above the centre, and projected with
        // WorldToScreenPoint. The implicit Vector3 to Vector2 conversion drops the depth.
        circle(v => Camera.main.WorldToScreenPoint(c.transform.position + new Vector3(v.x * 0.4f, 0.1f, v.y * 0.4f)), from, sweep);
    }

    // A flat pan (local z up) with a thin mesh collider and a wider box for the drag, as a step.
    static T pan<T>(Level l, float x, bool step = true) where T : ActionItem
    {
        // Turning the table -90 about x maps its local z onto world up, so a child that turns
        // about local z turns flat in the world x/z plane.
        Transform table = Level.node("Table", null, new Vector3(x, -2, 6)).transform;
        table.localEulerAngles = new Vector3(-90, 0, 0);
        GameObject go = Level.node(typeof(T).Name, table, table.position);
        // A z scale of 0.2 makes the pan flat. The 3 by 3 box below gives the pointer a wider
        // target than the mesh collider.
        go.transform.localScale = new Vector3(1, 1, 0.2f);
        go.AddComponent<MeshCollider>();
        go.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);
        T it = go.AddComponent<T>();
        // Every pan joins the start view's actionItems, but only joins l.steps when `step` is
        // true.
        l.start.actionItems.Add(it);
        if (step) l.steps.Add(it);
        return it;
    }

    /// <summary>
    /// localEulerAngles comes back in 0 to 360, so expected values must be written that way: a turn
    /// of -30 about z is checked as (0, 0, 330). The message shows the name and the actual angles.
    /// </summary>
    static void pose(Vector3 euler, Component c)
    {
        Assert.True(Vector3.Distance(euler, c.transform.localEulerAngles) < 0.01f, c.name + " " + c.transform.localEulerAngles);
    }

    [Fact]
    public void DragsAlongOneAxisClampAndFinishAtTheEnd()
    {
        MoveItemX drawer = null;
        MoveItemY lift = null;
        MoveItem lever = null, wheel = null;
        Level level = Level.load(1, l =>
        {
            drawer = l.item<MoveItemX>("Drawer", l.start, new Vector3(0, 0, 5));
            drawer.turnOnNow = true;
            drawer.endValue = 1;
            drawer.moveSpd = 30;
            lift = l.item<MoveItemY>("Lift", l.start, new Vector3(3, 0, 5), "0", false);
            lift.turnOnNow = true;
            lift.endValue = 1;
            lift.moveSpd = 30;
            // Linked items turn about y with the drawer and the lift, through their own travel.
            drawer.connItem = lever = l.item<RotItemY>("Lever", null, new Vector3(-3, 3, 8), "0", false);
            lift.connItem = wheel = l.item<TeshuRot0>("Wheel", null, new Vector3(3, 3, 8), "0", false);
            lever.endValue = wheel.endValue = 30;
            wheel.turnOnNow = true;
        });
        // A leftward drag from the start leaves the drawer at x = 0, because its travel is clamped
        // at the start.
        drag(Level.screen(drawer), new Vector2(-100, 0), 10);
        Assert.Equal(0, drawer.transform.position.x);
        drag(Level.screen(drawer), new Vector2(10, 0), 5);
        // A 10-pixel drag leaves the drawer halfway, at 0.5 to four decimal places, and the save
        // is still "0".
        Assert.Equal(0.5f, drawer.transform.position.x, 4);
        Assert.Equal("0", level.save());
        drag(Level.screen(drawer), new Vector2(100, 0), 10);
        Assert.Equal(1, drawer.transform.position.x);
        Assert.Equal("1", level.save());
        // Once the drawer reaches endValue 1 its collider is off, and the linked lever has turned
        // through its own endValue of 30 about y.
        Assert.False(drawer.GetComponent<Collider>().enabled);
        pose(new Vector3(0, 30, 0), lever);
        // The lift is the y-axis case: an upward drag of 100 takes it to its end, and its linked
        // wheel reaches 30 about y.
        drag(Level.screen(lift), new Vector2(0, 100), 10);
        Assert.Equal(1, lift.transform.position.y);
        pose(new Vector3(0, 30, 0), wheel);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LeversTurnByTheirOwnAxisRulesAndRestoreTheirEndPose()
    {
        ActionItem[] it = null;
        Action<Level> fill = l =>
        {
            it = new ActionItem[] { l.item<RotItemX>("X", l.start, new Vector3(-3, 0, 8)), l.item<RotItemXByX>("XByX", l.start, new Vector3(-1, 0, 8)),
                l.item<RotItemY>("Y", l.start, new Vector3(1, 0, 8)), l.item<TeshuRot0>("Teshu", l.start, new Vector3(3, 0, 8)),
                l.item<DragRotXByY>("Hatch", l.start, new Vector3(-2, -2, 8)), l.item<DragRotXByX>("Key", l.start, new Vector3(2, -2, 8)) };
            // Only the first four are MoveItems and get turnOnNow and endValue. Indexes 4 and 5
            // are set up through their own types below.
            for (int i = 0; i < 4; i++)
            {
                it[i].turnOnNow = true;
                ((MoveItem)it[i]).endValue = 30;
            }
            DragRotXByY hatch = (DragRotXByY)it[4];
            hatch.minRot = -20;
            hatch.endRot = -15;
            hatch.speed = 100;
            DragRotXByX key = (DragRotXByX)it[5];
            key.isSameDir = true;
            key.endRot = 90;
            key.speed = 100;
        };
        Level level = Level.load(1, fill);
        // TeshuRot0 never turns back; DragRotXByX ignores a leftward drag.
        drag(Level.screen(it[3]), new Vector2(150, 150), 10);
        drag(Level.screen(it[3]), new Vector2(-150, -150), 10);
        drag(Level.screen(it[5]), new Vector2(-600, 0), 20);
        Assert.Equal(20, it[3].transform.localEulerAngles.y, 3);
        Assert.Equal(0, it[5].transform.localEulerAngles.y, 3);
        foreach (ActionItem a in it)
        {
            // A 1200-pixel diagonal over 40 frames is long enough to take every item to its end.
            drag(Level.screen(a), new Vector2(1200, 1200), 40);
        }
        Assert.Equal("1|1|1|1|1|1", level.save());
        pose(new Vector3(30, 0, 0), it[0]);
        pose(new Vector3(30, 0, 0), it[1]);
        pose(new Vector3(0, 30, 0), it[2]);
        pose(new Vector3(0, 30, 0), it[3]);
        // The hatch has minRot -20 and endRot -15, which appear here as 340 to 355 once wrapped
        // into 0 to 360.
        Assert.InRange(it[4].transform.localEulerAngles.x, 340, 355);
        pose(new Vector3(0, 180, 270), it[5]);

        // Items 2, 4 and 5 are marked done. The reload must put them in their end poses and set
        // hasFinish without any input: the hatch lands exactly on endRot -15, reported as 345.
        PlayerPrefs.SetString("level1", "0|0|1|0|1|1");
        level = Level.load(1, fill);
        pose(new Vector3(0, 30, 0), it[2]);
        pose(new Vector3(345, 0, 0), it[4]);
        pose(new Vector3(0, 180, 270), it[5]);
        Assert.True(it[2].hasFinish && it[4].hasFinish && it[5].hasFinish);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TwoSnapDialsOnTheirMarksOpenTheLock()
    {
        FreeRotZ z = null;
        FreeRotX x = null;
        GetGameInfoItem lockItem = null;
        Level level = Level.load(1, l =>
        {
            lockItem = l.item<GetGameInfoItem>("Lock", l.start, new Vector3(0, -2, 8));
            // The lock counts dials on their marks and opens at 2.
            lockItem.needCondition = 2;
            z = l.item<FreeRotZ>("DialZ", l.start, new Vector3(-1.5f, 0, 6), "0", false);
            // The dials start off their marks, at 100 about z and at -90.
            z.transform.localEulerAngles = new Vector3(0, 0, 100);
            x = l.item<FreeRotX>("DialX", l.start, new Vector3(1.5f, 0, 6), "0", false);
            x.transform.localEulerAngles = new Vector3(0, 0, -90);
            z.snap = x.snap = 45;
            z.tarIndex = 6;
            x.tarIndex = 2;
            z.isSameDir = x.isSameDir = true;
            z.conditionItem = x.conditionItem = lockItem;
        });
        // The leftward drag leaves dial z at 10, which is 100 less two 45-degree snaps. With dial
        // x on its mark, fixedNum is 1 of the 2 needed, so the lock still cannot open.
        drag(Level.screen(z), new Vector2(-530, 0), 36);
        // Host.RunFor after each drag lets the dial snap after release.
        Host.RunFor(0.3f);
        pose(new Vector3(0, 0, 10), z);
        drag(Level.screen(x), new Vector2(0, -1500), 25);
        Host.RunFor(0.3f);
        pose(new Vector3(0, 45, 270), x);
        Assert.Equal(1, lockItem.fixedNum);
        Assert.False(lockItem.canOn);
        // A dial turned off its mark takes its count back.
        drag(Level.screen(z), new Vector2(270, 0), 18);
        Host.RunFor(0.3f);
        Assert.Equal(0, lockItem.fixedNum);
        drag(Level.screen(z), new Vector2(-270, 0), 18);
        Host.RunFor(0.3f);
        Assert.Equal(1, lockItem.fixedNum);
        // A second 1500-pixel drag takes dial x a further 45, to 90 about y. The lock finishes,
        // and it is the only entry in the save.
        drag(Level.screen(x), new Vector2(0, -1500), 25);
        Host.RunFor(0.3f);
        pose(new Vector3(0, 90, 270), x);
        Assert.True(lockItem.hasFinish);
        Assert.Equal("1", level.save());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void UprightDialsSnapOnReleaseAndFinishOnTheirMark()
    {
        FreeRotY wheel = null;
        RoundItemY knob = null;
        ReRotItem key = null;
        Level level = Level.load(1, l =>
        {
            wheel = l.item<FreeRotY>("Wheel", l.start, new Vector3(-2.5f, 0, 6));
            wheel.turnOnNow = wheel.isSameDir = true;
            wheel.snap = 45;
            wheel.tarIndex = 1;
            knob = l.item<RoundItemY>("Knob", l.start, new Vector3(0, 0, 6));
            knob.snap = 90;
            knob.tarIndex = 1;
            key = Level.node("Key", null, new Vector3(2.5f, 0, 6)).AddComponent<ReRotItem>();
            key.gameObject.AddComponent<BoxCollider>();
        });
        // told starts at -1, so reading 0 afterwards proves the callback ran and saw index 0.
        int told = -1;
        key.callBack = () => told = key.index;
        drag(Level.screen(wheel), new Vector2(2700, 0), 45);
        Host.RunFor(0.3f);
        // The wheel rests at 45, which is tarIndex 1 times the 45 snap.
        pose(new Vector3(0, 45, 0), wheel);
        crank(knob, 40, 0, -170);
        // The 170-degree clockwise crank leaves the knob at 180, a multiple of its 90 snap but not
        // its mark, so it is not finished. Cranking 90 back brings it to 90, tarIndex 1 times 90,
        // and both wheel and knob are saved as done.
        pose(new Vector3(0, 180, 0), knob);
        Assert.False(knob.hasFinish);
        crank(knob, 40, -170, 90);
        pose(new Vector3(0, 90, 0), knob);
        Assert.Equal("1|1", level.save());
        // A short 20-degree crank is enough to fire the key's callback, and it leaves canDown
        // false.
        crank(key, 40, 0, -20);
        Assert.Equal(0, told);
        Assert.False(key.canDown);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void FlatPansTurnWithThePointerSnapAndRestore()
    {
        TopRotPan top = null;
        TopRotOutPan outer = null;
        CircleMoveItem circle = null;
        GetGameInfoItem lockItem = null;
        Action<Level> fill = l =>
        {
            top = pan<TopRotPan>(l, -3);
            outer = pan<TopRotOutPan>(l, 0);
            // The outer pan starts turned 90 about z, so the 90-degree spin has to bring it back
            // to zero.
            outer.transform.localEulerAngles = new Vector3(0, 0, 90);
            circle = pan<CircleMoveItem>(l, 3, false);
            circle.snap = 60;
            circle.tarIndex = 2;
            lockItem = l.item<GetGameInfoItem>("Lock", l.start, new Vector3(0, 2, 8));
            lockItem.needCondition = 1;
            circle.conditionItem = lockItem;
        };
        Level level = Level.load(1, fill);
        spin(top, 0, 30);
        // An anticlockwise screen sweep of 30 gives -30 about local z, reported as 330. The top
        // only finishes after 15 more, at 315.
        pose(new Vector3(0, 0, 330), top);
        Assert.False(top.hasFinish);
        spin(top, 30, 15);
        pose(new Vector3(0, 0, 315), top);
        spin(outer, 0, 90);
        pose(Vector3.zero, outer);
        spin(circle, 0, 120);
        // The circle pan rests at 120, tarIndex 2 times its 60 snap, which gives the lock its one
        // needed condition.
        pose(new Vector3(0, 0, 120), circle);
        Assert.Equal("1|1|1", level.save());

        // The reload restores top at 315 and outer at zero, already finished. The circle is saved
        // as not done.
        PlayerPrefs.SetString("level1", "1|1|0");
        level = Level.load(1, fill);
        pose(new Vector3(0, 0, 315), top);
        pose(Vector3.zero, outer);
        Assert.True(top.hasFinish && outer.hasFinish);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ACrankTurnedOneAndAHalfTurnsInOneGoDrivesItsGearsAndFinishes()
    {
        RotItemZ crankItem = null;
        ConnRoundItem[] gears = new ConnRoundItem[2];
        Level level = Level.load(1, l =>
        {
            crankItem = l.item<RotItemZ>("Crank", l.start, new Vector3(0, 0, 5));
            // The crank starts at 45 about z. The second gear turns the other way (dir -1) at half
            // rate (scale 0.5).
            crankItem.transform.localEulerAngles = new Vector3(0, 0, 45);
            for (int i = 0; i < 2; i++)
            {
                gears[i] = Level.node("Gear" + i, null, new Vector3(i * 2 - 1, 2, 6)).AddComponent<ConnRoundItem>();
                crankItem.allConn.Add(gears[i]);
            }
            gears[1].dir = -1;
            gears[1].scale = 0.5f;
        });
        crank(crankItem, 40, 0, 90);
        // A 90-degree crank gives the crank 45 - 90 = -45 (315), gear 0 -90 (270), and gear 1 +90
        // times 0.5 = 45. This shows that each gear follows the crank's change times its dir and
        // scale.
        pose(new Vector3(0, 0, 315), crankItem);
        pose(new Vector3(0, 0, 270), gears[0]);
        pose(new Vector3(0, 0, 45), gears[1]);
        // Two separate full turns still leave the save at "0". Only one unbroken 600-degree sweep,
        // past one and a half turns, finishes the crank.
        crank(crankItem, 40, 90, 360);
        crank(crankItem, 40, 90, 360);
        Assert.Equal("0", level.save());
        crank(crankItem, 40, 90, 600);
        Assert.Equal("1", level.save());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void OtherCranksKeepTheirCountOrHideWhenDone()
    {
        RoundItemX wheel = null;
        RoundItemY knob = null;
        Level level = Level.load(1, l =>
        {
            wheel = l.item<RoundItemX>("Wheel", l.start, new Vector3(-1.5f, 0, 5));
            knob = l.item<RoundItemY>("Knob", l.start, new Vector3(1.5f, 0, 5));
            knob.needAutoDestroy = true;
        });
        // Turned past 90 degrees about x, let go and taken again, the wheel goes on from where it
        // stands.
        crank(wheel, 40, 0, 120);
        // The two cranks add to 360, so the wheel must stand back at its starting orientation.
        // Unity's Vector3 == allows a small tolerance.
        crank(wheel, 40, 0, 240);
        Assert.True(wheel.transform.up == Vector3.up && wheel.transform.forward == Vector3.forward, wheel.transform.localEulerAngles.ToString());
        // Clockwise round the knob's left side in 30 degree steps: 300 degrees, then 70 more.
        crank(knob, 40, 5, -300, 30);
        // At 360 for the wheel and 300 for the knob, neither is done. Another full turn of the
        // wheel and 70 more on the knob finish both, and the knob's needAutoDestroy deactivates
        // it.
        Assert.Equal("0|0", level.save());
        crank(wheel, 40, 0, 360);
        crank(knob, 40, 5, -70);
        Assert.Equal("1|1", level.save());
        Assert.False(knob.gameObject.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ASpunObjectFinishesOnReleasePastItsTurnAndAFanStopsWhenSeen()
    {
        FreeRotate globe = null;
        RotObject fan = null;
        CameraMoveByClick fanView = null;
        Level level = Level.load(1, l =>
        {
            globe = l.item<FreeRotate>("Globe", l.start, new Vector3(0, 0, 5));
            globe.moveDis = 20;
            fanView = l.viewpoint("FanView", new Vector3(2, 0, 5), new Vector3(2, 0, 3), new Vector3(2, 0, 8));
            l.start.nextRoad.Add(fanView);
            fan = l.item<RotObject>("Fan", fanView, new Vector3(2, 0, 8));
            fan.maxSpeed = 10;
            fan.smooth = 2;
        });
        // The fan runs until its view is seen.
        Assert.True(fan.enabled);
        // The drags use fixed screen positions rather than the globe's screen point. 500 pixels
        // left turns it 5 to 15 about y, short of moveDis 20.
        drag(new Vector2(1000, 200), new Vector2(-500, 0), 10);
        Assert.InRange(globe.transform.localEulerAngles.y, 5, 15);
        Assert.Equal("0|0", level.save());
        // Turned back past zero, to about -10: not far enough.
        drag(new Vector2(100, 200), new Vector2(1000, 0), 20);
        Assert.InRange(globe.transform.localEulerAngles.y, 345, 355);
        Assert.Equal("0|0", level.save());
        // A 2000-pixel drag turns it 20 to 50, and release past moveDis marks the globe done.
        drag(new Vector2(1000, 200), new Vector2(-2000, 0), 20);
        Assert.InRange(globe.transform.localEulerAngles.y, 20, 50);
        Assert.Equal("1|0", level.save());

        // Tapping the view records seeFengshan and finishes the fan's step. After 5 s of frames
        // the fan has disabled itself.
        Level.tap(fanView, 1.3f);
        Assert.Equal("1|1", level.save());
        Assert.True(GameInfo.checkGameInfo(GameInfo.seeFengshan));
        Host.RunFor(5);
        Assert.False(fan.enabled);
        Assert.Empty(Host.errors);
    }

    // A tool picked up in the start view whose popup holds T.
    static T popup<T>(Level l, int tool, float x, bool step = true) where T : ActionItem
    {
        // The pick sits in the start view at x, -1.5, 5. Its popup is a separate node at (0, 0, 3)
        // holding T and a box collider, and only T may be added to l.steps.
        PickUpItem pick = l.item<PickUpItem>("Pick" + tool, l.start, new Vector3(x, -1.5f, 5));
        pick.itemid = tool;
        pick.Item = new Sprite();
        pick.itemShow = Level.node("Popup" + tool, null, new Vector3(0, 0, 3));
        pick.itemShow.AddComponent<BoxCollider>();
        T it = pick.itemShow.AddComponent<T>();
        if (step) l.steps.Add(it);
        return it;
    }

    static Transform[] parts(Transform parent)
    {
        // Always exactly eight children, placed at the parent's position.
        Transform[] all = new Transform[8];
        for (int i = 0; i < 8; i++) all[i] = Level.node("Part" + i, parent, parent.position).transform;
        return all;
    }

    [Fact]
    public void PopupsTurnWithTheDragAndOpenOnATap()
    {
        BaoheContr box = null;
        JiaChongContr catcher = null;
        FreeRotateAll ball = null;
        Action<Level> fill = l =>
        {
            box = popup<BaoheContr>(l, 3, -2);
            box.turnOnObj = Level.node("Lid", box.transform, box.transform.position).transform;
            box.all = parts(box.transform);
            catcher = popup<JiaChongContr>(l, 0, 0);
            catcher.turnOnObj = Level.node("Tongs", catcher.transform, catcher.transform.position).transform;
            catcher.all = parts(catcher.transform);
            ball = popup<FreeRotateAll>(l, 5, 2, false);
        };
        Level level = Level.load(1, fill);
        Item[] slots = level.inventory.allItem;
        // Each start-view item is tapped in creation order, so inventory slots 0, 1 and 2 hold the
        // box, the tongs and the ball, as the rest of the test relies on.
        foreach (ActionItem a in level.start.actionItems.ToArray()) Level.tap(a, 0.7f);
        Host.Tap(slots[2].gameObject);
        // Dragging in the ball's popup must turn its forward axis more than 30 degrees from world
        // forward.
        drag(new Vector2(600, 300), new Vector2(300, 200), 10);
        Assert.True(Vector3.Angle(Vector3.forward, ball.transform.forward) > 30);
        level.tap("Back");

        Host.Tap(slots[0].gameObject);
        drag(new Vector2(600, 300), new Vector2(-300, 0), 10);
        // A leftward drag turns the box 30 to 90 about y before the opening tap.
        Assert.InRange(box.transform.localEulerAngles.y, 30, 90);
        Level.tap(box, 1.1f);
        // Opening the box changes slot 0 to id 4 and moves its parts and lid to the checked local
        // positions, to four decimal places.
        Assert.Equal(4, slots[0].id);
        Assert.Equal(0.0165f, box.all[2].localPosition.x, 4);
        Assert.Equal(-0.0397f, box.all[2].localPosition.y, 4);
        Assert.Equal(0.0158f, box.turnOnObj.localPosition.z, 4);
        level.tap("Back");
        // Tapping slot 0 again no longer shows the box popup.
        Host.Tap(slots[0].gameObject);
        Assert.False(box.gameObject.activeSelf);

        Host.Tap(slots[1].gameObject);
        drag(new Vector2(600, 300), new Vector2(-300, 0), 10);
        Assert.InRange(catcher.transform.localEulerAngles.y, 30, 90);
        // The first tap changes slot 1 to id 1. An immediate second tap leaves the popup open, and
        // only a tap after 0.6 s of frames closes it.
        Level.tap(catcher, 0.5f);
        Assert.Equal(1, slots[1].id);
        Level.tap(catcher);
        Assert.True(catcher.gameObject.activeSelf);
        Host.RunFor(0.6f);
        Level.tap(catcher);
        Assert.False(catcher.gameObject.activeSelf);
        Assert.Equal("1|1|1|1|1", level.save());

        PlayerPrefs.SetString("level1", "1|1|1|1|0");
        level = Level.load(1, fill);
        // The reload restores the changed ids 4 and 1 with no popup on slot 0, and keeps the last
        // step undone.
        Assert.Equal(new[] { 4, 1 }, new[] { level.inventory.allItem[0].id, level.inventory.allItem[1].id });
        Assert.Null(level.inventory.allItem[0].popShow);
        Assert.True(box.hasFinish && catcher.hasFinish);
        Assert.Equal("1|1|1|1|0", level.save());
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Each key is a hole's digit and each value its hint turn in degrees. Key -1 is the finger
    /// stop, with no turn.
    /// </summary>
    static readonly Dictionary<int, float> holes = new Dictionary<int, float> { { 9, 31.8f }, { 7, 93.1f }, { 5, 148.5f }, { 2, 243.2f }, { 1, 15 }, { -1, 0 } };

    [Fact]
    public void DialingNineFiveTwoSevenOnThePhonePassesAfterAWrongDigit()
    {
        DragPhone phone = null;
        Action<Level> fill = l =>
        {
            phone = l.item<DragPhone>("Phone", l.start, new Vector3(0, 0, 6));
            phone.transform.localEulerAngles = new Vector3(45, 0, 0);
            phone.centerPos = phone.transform;
            phone.seePhoneInner = Level.node("Inner", null, Vector3.zero);
            phone.hitObj = Level.node("Holes", phone.transform, phone.transform.position);
            // Each hole sits its hint turn before the finger stop at 30 degrees, so the turns of 9,
            // 7, 5 and 2 cross the dial's zero line (2 its 180 line too); hole 1 just before it.
            foreach (KeyValuePair<int, float> hole in holes)
            {
                // The hole sits on the unit circle of the phone's local plane, at 30 minus its
                // turn: digit 9 at -1.8 degrees, digit 2 at -213.2, and the stop at 30. The -0.1 z
                // lifts it in front.
                float a = (30 - hole.Value) * Mathf.Deg2Rad;
                // Holes become children of hitObj, named "num" plus the digit. The stop is a free
                // trigger with CheckBoxHit wired to the phone.
                GameObject go = Level.node(hole.Key < 0 ? "Stop" : "num" + hole.Key, hole.Key < 0 ? null : phone.hitObj.transform,
                    phone.transform.TransformPoint(new Vector3(Mathf.Cos(a), Mathf.Sin(a), -0.1f)));
                go.transform.localScale = Vector3.one * 0.1f;
                go.AddComponent<BoxCollider>().isTrigger = hole.Key < 0;
                if (hole.Key < 0) go.AddComponent<CheckBoxHit>().phone = phone;
            }
        };
        Level level = Level.load(1, fill);
        // 9 then 1 is the wrong start. Only after the full 9, 5, 2, 7 does the save turn "1".
        foreach (int d in new[] { 9, 1, 9, 5, 2, 7 })
        {
            Transform hole = phone.hitObj.transform.Find("num" + d);
            Vector2 v = Level.screen(hole) - Level.screen(phone);
            // The sweep starts at the hole's screen angle from the phone centre, at the hole's
            // screen radius, and turns anticlockwise by its hint: 148.5 degrees for 5.
            circle(p => Level.screen(phone) + p * v.magnitude, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, holes[d]);
            Host.RunFor(0.4f);
            // After 0.4 s the dial must be back in its resting pose of 45 about x.
            pose(new Vector3(45, 0, 0), phone);
            Assert.Equal(d == 7 ? "1" : "0", level.save());
        }
        // Unity's == reports a destroyed object as null, so solving removes the holes and hides
        // the inner view. A reload from a "1" save does the same.
        Assert.True(phone.hitObj == null);
        Assert.False(phone.seePhoneInner.activeSelf);

        PlayerPrefs.SetString("level1", "1");
        level = Level.load(1, fill);
        Assert.True(phone.hitObj == null && phone.hasFinish);
        Assert.False(phone.seePhoneInner.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ReadingTheBookAndTurningThePostcardTeachTheirClues()
    {
        MegaBookMouseControl book = null;
        Mingxinpian card = null;
        Action<Level> fill = l =>
        {
            book = l.item<MegaBookMouseControl>("Book", l.start, new Vector3(0, 1, 6));
            book.book = Level.node("Pages", null, new Vector3(0, 1, 7)).AddComponent<MegaBookBuilder>();
            book.prevcollider = Level.node("Prev", null, new Vector3(-1, 0, 5)).AddComponent<BoxCollider>();
            book.nextcollider = Level.node("Next", null, new Vector3(1, 0, 5)).AddComponent<BoxCollider>();
            card = popup<Mingxinpian>(l, 2, 2);
        };
        Level level = Level.load(1, fill);
        // Prev on the first page does not go below it, so seven taps on next reach page 7. The
        // eighth finishes the book and records seeBook.
        Level.tap(book.prevcollider);
        for (int i = 0; i < 7; i++) Level.tap(book.nextcollider);
        Assert.Equal(7, book.book.page);
        Assert.False(book.hasFinish);
        Level.tap(book.nextcollider);
        Assert.Equal("1|0|0", level.save());
        Assert.True(GameInfo.checkGameInfo(GameInfo.seeBook));

        Level.tap(level.steps[1], 0.7f);
        Host.Tap(level.inventory.allItem[0].gameObject);
        // The first drag in the postcard popup finishes one step, and the second finishes the next
        // and records seeTelNum.
        drag(new Vector2(300, 300), new Vector2(300, 0), 10);
        Assert.Equal("1|1|0", level.save());
        drag(new Vector2(300, 300), new Vector2(300, 0), 10);
        Assert.Equal("1|1|1", level.save());
        Assert.True(GameInfo.checkGameInfo(GameInfo.seeTelNum));

        // The clue records are cleared before the reload, so the load itself must restore both
        // clues from the saved progress.
        GameInfo.removeAllInfo();
        level = Level.load(1, fill);
        Assert.True(GameInfo.checkGameInfo(GameInfo.seeBook) && GameInfo.checkGameInfo(GameInfo.seeTelNum));
        Assert.True(book.hasFinish && card.hasFinish);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ADoubleClickLooksCloserAndSwitchesOnItsItem()
    {
        DoubleClick painting = null;
        Level level = Level.load(1, l =>
        {
            painting = Level.node("Painting", null, new Vector3(0, 0, 5)).AddComponent<DoubleClick>();
            painting.gameObject.AddComponent<BoxCollider>();
            painting.cameraPos = Level.node("Close", null, new Vector3(0, 0, 3)).transform;
            painting.id = "seePainting";
            painting.curAction = l.item<ActionItem>("Safe", null, new Vector3(0, 2, 6), "0", false);
        });
        // This waits 600 ms of wall-clock time, unlike Host.RunFor which advances frames, before
        // the first tap.
        System.Threading.Thread.Sleep(600);
        // A single tap leaves the safe disabled.
        Level.tap(painting, 0.1f);
        Assert.False(painting.curAction.enabled);
        // The next tap, within the shown 1.1, enables the safe and its collider, moves the camera
        // to cameraPos, turns the painting and its collider off, and records the painting's id as
        // a clue.
        Level.tap(painting, 1.1f);
        Assert.True(painting.curAction.enabled && painting.curAction.GetComponent<Collider>().enabled);
        Assert.Equal(new Vector3(0, 0, 3), Camera.main.transform.position);
        Assert.False(painting.enabled || painting.GetComponent<Collider>().enabled);
        Assert.True(GameInfo.checkGameInfo("seePainting"));
        Assert.Empty(Host.errors);
    }
}
