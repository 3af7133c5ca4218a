/*
 * Holds a static list of flag strings for the whole program, which code adds, checks and clears.
 */
using System.Collections.Generic;
using UnityEngine;
public class GameInfo
{
    static List<string> allGameInfo = new List<string>{
        string.Empty
    };

    public static string seeBook = "seeBook";
    public static string seeZhong = "seeZhong";
    public static string seeTelNum = "seeTelNum";
    public static string seeFengshan = "seeFengshan";
    public static string seeWushi = "seeWushi";
    public static void addGameInfo(string info)
    {
        allGameInfo.Add(info);
    }

    public static void removeAllInfo()
    {
        allGameInfo.Clear();
    }

    public static bool checkGameInfo(string info,bool needRemove=false)
    {
        // Null or empty info always counts as present. Otherwise a match is by value, and
        // needRemove drops only its first occurrence.
        if (info == null || info == string.Empty)
        {
            return true;
        }
        if (allGameInfo.IndexOf(info) >= 0)
        {
            if (needRemove)
            {
                allGameInfo.Remove(info);
            }
            return true;
        }
        return false;
    }

}
