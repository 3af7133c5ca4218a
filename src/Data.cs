/*
 * Keeps persistent player progress and settings in PlayerPrefs behind a singleton that is created
 * lazily and survives scene loads. The first access to instance creates the object and runs
 * initData, which writes defaults on first launch or loads saved values. Other methods track
 * levels, a hint count, a free-hint allowance refreshed by setFreeH, and a rate prompt. It also
 * stores int arrays as strings separated by '|'. Most writers call PlayerPrefs.Save right away.
 */
using UnityEngine;
using System.Text;

public class Data : MonoBehaviour
{
    public string saveInfo = "level";

    private string id = "com.pelvinix.egyptianmuseum";
    private string tip = "Tips";
    private string date = string.Empty;
    private int tipNum = 0;
    private int randomV;
    public bool canAutoShowMoreGame = false;
    public int hasLoadMoreGame = 0;
    public string moreGameInfo = string.Empty;


    public int curLvl = 1;
    public int maxLvl = 1;
    private int initTipNum = 5;
    public int hasRate = 0;

    public int freeHOn;
    public int freeHTimes = 0;
    public int freeHPer = 0;
    public string saveData;
    private int hasShowFreeAdTimes;
    private int playTimes = 0;
    private int showRateTimes = 2;
    private int totalShowTimes = 3;
    private int hasShowTimes = 0;

    private static Data _instance = null;

    public static Data GetInstance()
    {
        return instance;
    }

    public static Data instance
    {
        get
        {
            //如果_instance为空则创建_instance  
            if (_instance == null)
            {
                GameObject emptyObj = new GameObject("Data");
                _instance = emptyObj.AddComponent<Data>();
                print("DontDestroyOnLoad Data");
                DontDestroyOnLoad(emptyObj);
                _instance.initData();
            }
            return _instance;
        }
    }

    private void initData()
    {

        // While the Init flag is unset or 0, defaults are written and the flag is set to 1;
        // otherwise every field is read back from PlayerPrefs.
        if (PlayerPrefs.GetInt("Init", 0) == 0)
        {
            PlayerPrefs.SetInt("Init", 1);
            PlayerPrefs.SetInt("hasLoadMoreGame", 0);
            PlayerPrefs.SetInt("maxLvl", 1);
            PlayerPrefs.SetInt("hasRate", 0);
            PlayerPrefs.SetInt("hasShowFreeAdTimes", 0);
            PlayerPrefs.SetString("date", string.Empty);
            PlayerPrefs.SetString("moreGameInfo", string.Empty);
            saveCurLvl(1);
            saveTipsNum(initTipNum);
        }
        else
        {

            TipNum = PlayerPrefs.GetInt(tip);
            curLvl = PlayerPrefs.GetInt("curLvl");
            hasLoadMoreGame = PlayerPrefs.GetInt("hasLoadMoreGame");
            hasShowFreeAdTimes = PlayerPrefs.GetInt("hasShowFreeAdTimes");
            maxLvl = PlayerPrefs.GetInt("maxLvl");
            hasRate = PlayerPrefs.GetInt("hasRate");
            date = PlayerPrefs.GetString("date");
            moreGameInfo = PlayerPrefs.GetString("moreGameInfo");
        }

        // Any '#' in the saved more-game text turns on auto showing, and with the empty default it
        // stays off.
        if (moreGameInfo.IndexOf("#") >= 0)
        {
            canAutoShowMoreGame = true;
        }
    }

    public void setFreeH(string info)
    {
        // info must have four fields separated by '|': the on flag, the allowed showings, the wait
        // in minutes and a date text. For example, "1|3|10|x" enables 3 showings with 10-minute
        // waits. Fewer fields or non-numeric values throw.
        string[] freeInfo = info.Split('|');
        freeHOn = int.Parse(freeInfo[0]);
        freeHTimes = int.Parse(freeInfo[1]);
        freeHPer = int.Parse(freeInfo[2]);
        string newDate = freeInfo[3];
        // A changed fourth field resets the shown count to zero, both in memory and in
        // PlayerPrefs.
        if (newDate != date)
        {
            date = newDate;
            PlayerPrefs.SetString("date", newDate);

            PlayerPrefs.SetInt("hasShowFreeAdTimes", 0);
            hasShowFreeAdTimes = 0;
        }
    }

    public bool canShowFreeH()
    {
        if (freeHOn == 0)
        {
            return false;
        }
        else
        {
            // For example, with freeHTimes 3, counts 0 to 2 allow a showing and a count of 3 does
            // not.
            if (hasShowFreeAdTimes < freeHTimes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public void hasGetFreeHints()
    {
        freeHOn = 0;
        hasShowFreeAdTimes++;
        PlayerPrefs.SetInt("hasShowFreeAdTimes", hasShowFreeAdTimes);
        PlayerPrefs.Save();
        // Switches the offer off, then, while showings remain, schedules it back on through
        // DelayCall after freeHPer minutes; for example, freeHPer 5 waits 300 seconds.
        if (hasShowFreeAdTimes < freeHTimes && freeHPer != 0)
        {
            DelayCall.instance.Call(resetFreeH, freeHPer * 60);
        }
    }

    public void resetFreeH()
    {
        freeHOn = 1;
    }

    public static void hasLoadMoreGameOver()
    {
        PlayerPrefs.SetInt("hasLoadMoreGame", 1);
        PlayerPrefs.Save();
    }



    public void nextLvl()
    {
        saveCurLvl(curLvl + 1);
    }

    public void saveHasRate()
    {
        if (hasRate != 1)
        {
            PlayerPrefs.SetInt("hasRate", 1);
            hasRate = 1;
            PlayerPrefs.Save();
        }
    }

    public void saveMoreGameInfo(string info)
    {
        if (moreGameInfo != info)
        {
            moreGameInfo = info;
            PlayerPrefs.SetString("moreGameInfo", moreGameInfo);
            PlayerPrefs.Save();
        }
    }

    public void replayTheLvl(int lvl)
    {
        // Clears the saved per-level key (saveInfo plus the level number) and sets curLvl, leaving
        // maxLvl as it was.
        DeleteAKey(saveInfo + lvl);
        curLvl = lvl;
        PlayerPrefs.SetInt("curLvl", lvl);
        PlayerPrefs.Save();
    }

    public void saveCurLvl(int lvl)
    {
        curLvl = lvl;
        // maxLvl only grows, so going back to an earlier level keeps the highest level reached.
        if (maxLvl < curLvl)
        {
            maxLvl = curLvl;
            PlayerPrefs.SetInt("maxLvl", maxLvl);
        }
        PlayerPrefs.SetInt("curLvl", lvl);
        PlayerPrefs.Save();
        Debug.Log("saveCurLvl maxLvl:" + maxLvl + " curLvl:" + curLvl);
    }

    public int TipNum
    {
        get
        {
            // The field holds the value plus a random offset that is redrawn on every set;
            // subtracting it here returns exactly the last value set.
            return tipNum - randomV;
        }
        set
        {
            randomV = Random.Range(0, 10000);
            tipNum = value + randomV;
        }
    }

    public void useTip(int num = 1)
    {
        // This reads through the getter and writes through the setter, so a new offset is drawn,
        // and saveTipsNum then draws another.
        TipNum -= num;
        saveTipsNum(TipNum);
    }

    public void addTip(int num = 1)
    {
        TipNum += num;
        saveTipsNum(TipNum);
    }

    public void saveTipsNum(int num)
    {
        TipNum = num;
        // PlayerPrefs receives the plain count from the getter, not the offset field.
        PlayerPrefs.SetInt(tip, TipNum);
        PlayerPrefs.Save();
    }

    public void gotoRateUs()
    {
        // Opens the store page for this app's id and marks rating as done at once, whether or not
        // the user rates.
        string url = "market://details?id=" + id;
        Application.OpenURL(url);
        saveHasRate();
    }

    public bool canShowRate()
    {
        if (hasRate == 1)
        {
            return false;
        }
        else
        {
            // Each call counts a play, and every second play returns true, up to three times;
            // calls 2, 4 and 6 return true and later calls false. These counters are not saved.
            if (hasShowTimes < totalShowTimes)
            {
                playTimes++;
                if (playTimes == showRateTimes)
                {
                    hasShowTimes++;
                    playTimes = 0;
                    return true;
                }
            }
        }

        return false;
    }

    public void SetIntArray(string key, params int[] intArray)
    {
        // An empty array writes nothing and leaves any old value; otherwise, for example, 1, 2, 3
        // is stored as "1|2|3".
        if (intArray.Length == 0) return;

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            sb.Append(intArray[i]).Append("|");
        }
        sb.Append(intArray[intArray.Length - 1]);
        PlayerPrefs.SetString(key, sb.ToString());
        PlayerPrefs.Save();
    }

    public void DeleteAKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Splits on '|' and parses each part; a missing key gives null, and a non-numeric part
            // throws.
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            int[] inStringArray = new int[stringArray.Length];
            for (int i = 0; i < stringArray.Length; i++)
            {
                inStringArray[i] = System.Convert.ToInt32(stringArray[i]);
            }
            return inStringArray;

        }
        return null;
    }
}
