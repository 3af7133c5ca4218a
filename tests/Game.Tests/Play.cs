using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh for a test, as a new run of the program does, and plays it.
static class Play
{
    public static void reset(int seed = 0)
    {
        Host.Reset(null, seed);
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
}
