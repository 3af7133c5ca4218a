/*
 * Keeps one int per entry of allStep as the saved progress of one level, stored through Data as an
 * int array. init must run before findCurStep or saveFinishItem, because it builds the key and
 * fills saveData. When saved data exists and a check is asked for, steps marked 1 replay their
 * finished state; otherwise a zero-filled array is written back at once. Every later change
 * rewrites the whole array under the same key.
 */
using UnityEngine;

public class ActionItemData : MonoBehaviour
{
    //匹配游戏编号
    public int level;

    public ActionItem[] allStep;
   
    int[] saveData;
    int allItemNum;
    string saveInfo;
    //初始化游戏，包括保存数据
    public void init(bool needCheck)
    {
        // The key is Data's prefix with the level number appended, e.g. level 3 gives prefix +
        // "3", so each level keeps its own array.
        saveInfo = Data.instance.saveInfo + level;
        allItemNum = allStep.Length;
        saveData = Data.instance.GetIntArray(saveInfo);
        if (saveData != null && needCheck)
        {
            print(allItemNum+"::::"+saveData.Length);
            //有保存数据
            for (int i = 0; i < allItemNum; i++)
            {
                allStep[i].setSaveIndex(i);
                // A saved array shorter than allStep leaves the extra steps in their default,
                // unfinished state.
                if (saveData.Length > i)
                {
                    if (saveData[i] == 1)
                    {
                        allStep[i].doSaveFinish();
                    }                 
                }

            }
        }
        else
        {
            //没保存数据
            saveData = new int[allItemNum];
            for (int i = 0; i < allItemNum; i++)
            {
                // Each step learns its slot so it can later report progress through
                // saveFinishItem.
                allStep[i].setSaveIndex(i);
                saveData[i] = 0;
            }
            Data.instance.SetIntArray(saveInfo, saveData);
        }
    }

    public void resetCurLvl()
    {
        Data.instance.DeleteAKey(saveInfo);
    }

    /// <summary>
    /// Returns the first unfinished step in array order, or null once every non-null step is
    /// finished.
    /// </summary>
    public ActionItem findCurStep()
    {
        //从最小的编号开始找
        for (int i = 0; i < allStep.Length; i++)
        {
            if (allStep[i] != null && !allStep[i].hasFinish)
            {
                return allStep[i];
            }
        }
        return null;
    }

    //游戏中保存单个游戏阶段的数据
    public void saveFinishItem(int index, int value = 1)
    {
        // index is a step's save slot; value 1 marks it finished on the next load.
        saveData[index] = value;
        Data.instance.SetIntArray(saveInfo, saveData);
    }

}
