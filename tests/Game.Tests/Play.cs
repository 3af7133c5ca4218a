using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh for a test, as a new run of the program does, and plays it.
static class Play
{
    public static readonly string serverFiles = System.IO.Path.Combine(System.AppContext.BaseDirectory, "files");

    // The more-games server beside the game, reached through http_proxy as on a real run.
    static Play()
    {
        proxyTo(serverFiles);
    }

    public static void proxyTo(string folder)
    {
        int port = ((System.Net.IPEndPoint)MoreGamesServer.start(0, folder).LocalEndpoint).Port;
        System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    public static void reset(string prefsFile = null, int seed = 0)
    {
        Host.Reset(prefsFile, seed);
        // A new run also starts the scripts' static state over.
        setStatic(typeof(Moregames), "hasIn", false);
        setStatic(typeof(MainMenuScene), "hasAutoShowMoreGame", false);
        GameInfo.removeAllInfo();
        GameScenes.register();
    }

    public static void setStatic(System.Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    // Boots to the main menu and lets its panels settle.
    public static void toMenu()
    {
        Host.LoadScene("Boot");
        Assert.True(Host.RunUntil(() => Host.activeScene == "MainUI_UGUI"));
        Host.RunFor(0.5f);
    }

    public static void tap(string button)
    {
        Host.Tap(GameScenes.buttons[button]);
    }

    // The level in the middle of the level select.
    public static LevelItem centred()
    {
        foreach (LevelItem item in GameScenes.menu.selectScenen.GetComponentsInChildren<LevelItem>())
        {
            if (Mathf.Abs(item.transform.position.x - Screen.width / 2) < 50)
            {
                return item;
            }
        }
        return null;
    }

    // From the menu into the loading scene of the current level.
    public static void playLevel()
    {
        tap("Play");
        Host.RunFor(1.2f);
        Host.Tap(centred().playBtn);
    }
}
