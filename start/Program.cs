// The start: plays the Unity host's part. It loads the boot scene, runs frames until the main
// menu stands and prints what a player sees there.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameScenes.register();
        Host.LoadScene(GameScenes.list[0]);
        int shown = -1;
        Host.RunUntil(() =>
        {
            if (GameScenes.slider != null && (int)(GameScenes.slider.value * 10) > shown)
            {
                shown = (int)(GameScenes.slider.value * 10);
                Console.WriteLine("Loading " + shown * 10 + "%");
            }
            return Host.activeScene == "MainUI_UGUI";
        });
        Host.RunFor(1);
        Console.WriteLine("Scene loaded: " + Host.activeScene);
        Console.WriteLine("Tips: " + Data.instance.TipNum);
        StringBuilder levels = new StringBuilder("Levels:");
        foreach (LevelItem item in GameScenes.menu.selectScenen.GetComponentsInChildren<LevelItem>(true))
        {
            levels.Append(" " + item.id + (item.canplay ? " open" : " locked") + ",");
        }
        Console.WriteLine(levels.ToString().TrimEnd(','));
        foreach (Exception e in Host.errors)
        {
            Console.WriteLine("Error: " + e);
        }
    }
}
