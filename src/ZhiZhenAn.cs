/*
 * Clock animation: doPlay spins the minute hand through five 2.5-second turns while the hour hand
 * moves over the same 12.5 seconds. Update shows the allNum object for the next tarNum entry once
 * the minute hand passes it, at most once per turn. When the hour hand stops, runOver resets the
 * state, hides the shown number and notifies action.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ZhiZhenAn : BaseAnItem
{
    public GameObject min;
    public GameObject hour;
    public ClickItemPlayAn action;
    int times;
    bool isRun;
    int index = 0;
    GameObject tempNum;
    public List<GameObject> allNum = new List<GameObject>();
    int[] tarNum = { 4, 5, 6, 7, 20 };
    bool needCheck = true;
    void Start()
    {

    }

    void Update()
    {
		if(isRun && needCheck)
		{
			// Thresholds are in 30-degree steps: entry 4 means past 120 degrees, which then shows
			// allNum[4].
			if(min.transform.localEulerAngles.z > tarNum[index] * 30)
			{
				if(tempNum != null)
				{
					tempNum.SetActive(false);
				}
				needCheck = false;
				tempNum = allNum[tarNum[index]];
				tempNum.SetActive(true);
				index ++;
			}
		}
    }

    public override void doPlay()
    {
        isRun = true;
        min.transform.DOLocalRotate(new Vector3(0, 0, 360), 2.5f, RotateMode.FastBeyond360).SetLoops(5).SetEase(Ease.Linear).OnStepComplete(runOneRound);
        // times grows with each play, so the first call sends the hour hand to 150 degrees and the
        // second to 300.
        hour.transform.DOLocalRotate(new Vector3(0, 0, 30 * (5 + times * 5)), 12.5f).OnComplete(runOver).SetEase(Ease.Linear);
        times++;
    }

    void runOneRound()
    {
		needCheck = true;
    }

    void runOver()
    {
		index = 0;
        isRun = false;
        action.anPlayOver();
        tempNum.SetActive(false);
        tempNum = null;
    }
}
