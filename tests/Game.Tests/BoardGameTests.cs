using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardGameTests
{
    public BoardGameTests()
    {
        Play.reset();
    }

    static Transform node(string name, Vector3 at, Transform parent = null)
    {
        return Level.node(name, parent, at).transform;
    }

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
            for (int i = 0; i <= 30; i++)
            {
                Transform cell = node("posItem" + i, new Vector3((i % 6 - 2.5f) * 0.8f, 1.6f - i / 6 * 0.8f, 6));
                if (i < 30)
                {
                    cell.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.7f;
                }
                eye.allPosTransform.Add(cell);
            }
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

    int home(GameObject[] shows)
    {
        return System.Array.FindAll(shows, g => !g.activeSelf).Length;
    }

    // J64: the table shows the board; the player throws the sticks and moves the frontmost piece
    // it may; the computer wins first (the board is laid out again), then the player wins.
    [Fact]
    public void RaceGameResetsOnTheComputersWinAndFinishesOnThePlayers()
    {
        Level level = eyeBoard(6);
        Assert.False(sticks.gameObject.activeSelf || pieces[0].gameObject.activeSelf);
        Host.RunFor(2.2f);
        Assert.True(sticks.gameObject.activeSelf && pieces[9].gameObject.activeSelf);
        Assert.Equal("1|0", level.save());
        List<Transform> cells = eye.allPosTransform;
        Level.tap(sticks, 2.1f);
        // An empty cell takes no tap.
        Level.tap(cells[29]);
        Assert.True(eye.canMove);
        int ai = 0, resets = 0;
        for (int f = 0; f < 60000 && !eye.hasFinish; f++)
        {
            if (eye.canMove)
            {
                int at = 29;
                while (!cells[at].GetComponent<BoxCollider>().enabled)
                {
                    at--;
                }
                Level.tap(cells[at]);
            }
            else if (sticks.canClick)
            {
                Level.tap(sticks);
            }
            Host.Frame();
            if (ai == 4 && home(eye.aiWinShow) == 0)
            {
                resets++;
                Host.RunFor(1);
                Assert.Equal(0, home(eye.myWinShow));
                for (int i = 0; i < 10; i++)
                {
                    int cell = cells.IndexOf(pieces[i].parent);
                    Assert.True(cell < 10 && cell % 2 == i % 2 && pieces[i].gameObject.activeSelf, "piece " + i);
                    Assert.Equal(Vector3.zero, pieces[i].localPosition);
                }
                Assert.Equal(10, new HashSet<Transform>(System.Array.ConvertAll(pieces, p => p.parent)).Count);
            }
            ai = home(eye.aiWinShow);
        }
        Assert.Equal(1, resets);
        Assert.Equal("1|1", level.save());
        Assert.Equal(5, home(eye.myWinShow));
        Assert.Empty(Host.errors);
    }
}
