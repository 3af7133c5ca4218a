/*
 * A ring puzzle of eight pieces around center. A piece's beam to the centre lights up only when it
 * fits the piece in the next slot. Clicking two pieces swaps their slots through a chain of
 * delayed calls (raise, swap, lower, recheck) while input is locked. When every piece shows a
 * beam, the centre rises to top with a final beam. Id is a piece's current slot and allItem is
 * kept indexed by slot, so each swap updates both. allShowItem lists the pieces whose beam texture
 * Update animates.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class WuShiGame : ActionItem
{
    public Transform center,top;
    public Transform[] startPoints;
    public WuShiItem[] allItem;
    private Vector3 centerPos;
    private GameObject passbeam;
    private LineRenderer passline;
    public GameObject beamLineRendererPrefab;
    public GameObject beamStartPrefab, beamEndPrefab;
    public AudioSource endSnd;
    private List<WuShiItem> allShowItem = new List<WuShiItem>();
    /// <summary>
    /// Four numbers per piece. checkItem compares entries 2 and 3 of a piece with entries 0 and 1
    /// of the piece in the next slot.
    /// </summary>
    private int[][] allInfo;
    private int[] info0 = { 1, 0, 1, 4 };
    private int[] info1 = { -1, 4, -1, 1 };
    private int[] info2 = { 1, 1, -1, 1 };
    private int[] info3 = { 1, 1, -1, 4 };
    private int[] info4 = { 1, 4, 1, 4 };
    private int[] info5 = { -1, 4, -1, 3 };
    private int[] info6 = { 1, 3, -1, 2 };
    private int[] info7 = { 1, 2, -1, 0 };
    private int num = 8;
    private bool canDown;
    private bool isWin;
    private WuShiItem item0,item1;
    public Transform temp;
    public float beamEndOffset = 0.1f;
    public float textureScrollSpeed = 0.8f;
    public float textureLengthScale = 0.3f;

    public override void init()
    {
        centerPos = center.position;
        allInfo = new int[][] { info0, info1, info2, info3, info4, info5, info6, info7 };
        for (int i = 0; i < num; i++)
        {
            allItem[i].callBack = onItemDown;
            // Each holder is turned toward the centre before WuShiItem.init records its pose.
            // Because this happens before the shuffle below, a piece's pass later returns it to
            // this starting place.
            allItem[i].transform.parent.LookAt(center);
            allItem[i].info = allInfo[i];
            allItem[i].Id = i;
            allItem[i].init(beamStartPrefab, beamLineRendererPrefab, center);
        }
        // Eight random pair swaps shuffle the ring; changeItemNow skips a pair that picks the same
        // piece twice.
        for(int i = 0; i < num; i++)
        {
            changeItemNow(allItem[Mathf.FloorToInt(Random.Range(0,num))], allItem[Mathf.FloorToInt(Random.Range(0, num))]);
        }
        // The final beam, which updateEndLight draws from the centre's starting position.
        passbeam = Instantiate(beamLineRendererPrefab, center.position, Quaternion.identity);
        passline = passbeam.GetComponent<LineRenderer>();
    }

    public override void showTip()
    {
        GameManager.instance.setCanNotClick();
        for (int i=0;i< num; i++)
        {
            // pass returns each piece to its recorded pose and clears its beam. showAll later
            // draws every beam and adds each piece back to the list.
            allItem[i].pass();
            allShowItem.Remove(allItem[i]);
        }
        DelayCall.instance.Call(showAll, 1.05f);
    }

    private void showAll()
    {
        foreach (WuShiItem item in allItem)
        {
            item.line.positionCount = 2;
            item.line.SetPosition(0, item.ballPos.position);
            item.line.SetPosition(1, center.position);
            allShowItem.Add(item);
        }
        GameManager.instance.setCanNotClick();
        DelayCall.instance.Call(endGame, 0.3f);
    }

    private void endGame()
    {
        // updateEndLight runs on every tween frame, stretching passline from the centre's original
        // position to where the centre is now.
        center.DOMove(top.position, 1f).OnComplete(endGameOver).OnUpdate(updateEndLight);
        endSnd.Play();
    }

    private void updateEndLight()
    {
        passline.positionCount = 2;
        passline.SetPosition(0, centerPos);
        passline.SetPosition(1, center.position);
    }

    private void endGameOver()
    {
        GameManager.instance.endGameToEnd();
        setFinish(false, true);
    }

    public override void doSaveFinish()
    {
        
        setSaveFinish(true);
    }

    public override void turnOff()
    {
        base.turnOff();
        canDown = false;
    }

    public override void turnOn()
    {
        if (canOn)
        {
            base.turnOn();
            canDown = true;
            for (int i = 0; i < num; i++)
            {
                checkItem(allItem[i]);
            }
        }
    }

    public void checkItem(WuShiItem item)
    {
        int tarId = item.Id + 1;
        if (tarId == num)
        {
            tarId = 0;
        }
        // Ids wrap, so slot 7 is compared with slot 0. A lit beam is simply positionCount 2 and an
        // unlit one is 0, and the loop below treats any zero-count line as an unfinished ring.
        if (item.info[2] != allItem[tarId].info[0] && item.info[3] == allItem[tarId].info[1])
        {
            item.line.positionCount = 2;
            item.line.SetPosition(0, item.ballPos.position);
            item.line.SetPosition(1, center.position);
            // Removing before adding keeps the piece in the list only once, even when it is
            // rechecked repeatedly.
            allShowItem.Remove(item);
            allShowItem.Add(item);
            for (int i = 0; i < num; i++)
            {
                if (allItem[i].line.positionCount == 0)
                {
                    return;
                }
            }
            GameManager.instance.setCanNotClick();
            gameWin();
        }
    }

    private void gameWin()
    {
        // The later rechecks of the same swap find the ring whole again; it wins once.
        if (isWin)
        {
            return;
        }
        isWin = true;
        foreach (WuShiItem item in allItem)
        {
            // The pieces themselves now refuse clicks, so no swap can start during the ending.
            item.canDown = false;
        }
        DelayCall.instance.Call(endGame, 0.3f);
    }

    /// <summary>
    /// A first click raises and picks a piece, a click on the same piece lowers and rechecks it,
    /// and a click on another piece starts the swap after the 0.6 s delay, which covers the 0.5 s
    /// raise.
    /// </summary>
    private void onItemDown(WuShiItem item)
    {
        if (canDown)
        {
            SoundManager.instance.playPickUpSnd();
            item.setSelect();
            if (item0 == null)
            {
                item0 = item;
                // removeShow darkens both links the piece belongs to: its own link to the next
                // slot and the previous slot's link to it.
                removeShow(item0);
            }
            else if (item0 == item)
            {
                reCheckItem(item0);
                item0 = null;
            }
            else
            {
                item1 = item;
                removeShow(item1);
                canDown = false;
                DelayCall.instance.Call(changeItem, 0.6f);
            }
        }
    }

    /// <summary>
    /// Instant swap used for shuffling. The Ids and the world positions and rotations of the two
    /// holders trade places, then both pieces are stored under their new slots.
    /// </summary>
    private void changeItemNow(WuShiItem item0, WuShiItem item1)
    {
        if (item0 != item1)
        {
            int tarId = item0.Id;
            Vector3 tarPos = item0.transform.parent.position;
            Vector3 tarRot = item0.transform.parent.eulerAngles;
            item0.Id = item1.Id;
            item0.transform.parent.position = item1.transform.parent.position;
            item0.transform.parent.eulerAngles = item1.transform.parent.eulerAngles;

            item1.Id = tarId;
            item1.transform.parent.position = tarPos;
            item1.transform.parent.eulerAngles = tarRot;

            allItem[item0.Id] = item0;
            allItem[item1.Id] = item1;
        }
    }

    private void changeItem()
    {
        int tarId = item0.Id;
        item0.Id = item1.Id;
        item1.Id = tarId;

        allItem[item0.Id] = item0;
        allItem[item1.Id] = item1;

        // Both end values are read before either tween has moved, so each holder heads to the
        // other's original local pose. moveTwoItem's LookAt later corrects the facing.
        item0.transform.parent.DOLocalMove(item1.transform.parent.localPosition, 1f);
        item0.transform.parent.DOLocalRotate(item1.transform.parent.eulerAngles, 1f);

        item1.transform.parent.DOLocalMove(item0.transform.parent.localPosition, 1f);
        item1.transform.parent.DOLocalRotate(item0.transform.parent.eulerAngles, 1f);
        DelayCall.instance.Call(changeOver, 1.1f);
    }

    private void moveTwoItem()
    {
        item0.transform.parent.LookAt(center);
        item1.transform.parent.LookAt(center);
    }

    private void changeOver()
    {
        item0.setSelect();
        item1.setSelect();
        // Waits for the 0.5 s lowering tween before rechecking; changeOver itself runs 1.1 s after
        // the swap, which covers the 1 s move.
        DelayCall.instance.Call(changeOverNeedCheck, 0.55f);
    }

    private void changeOverNeedCheck()
    {
        moveTwoItem();
        reCheckItem(item0);
        // Each recheck also covers the piece's predecessor, so every link the swap changed is
        // checked again.
        reCheckItem(item1);
        item0 = null;
        item1 = null;
        canDown = true;
    }

    private void removeShow(WuShiItem item)
    {
        allShowItem.Remove(item);
        item.removeLine();
        if (item.Id == 0)
        {
            allItem[num - 1].removeLine();
            allShowItem.Remove(allItem[num - 1]);
        }
        else
        {
            allItem[item.Id - 1].removeLine();
            allShowItem.Remove(allItem[item.Id - 1]);
        }
    }

    /// <summary>
    /// A piece affects two links: its own and its predecessor's. Slot 0's predecessor is slot 7.
    /// </summary>
    private void reCheckItem(WuShiItem item)
    {
        checkItem(item);
        if (item.Id == 0)
        {
            checkItem(allItem[num - 1]);
        }
        else
        {
            checkItem(allItem[item.Id - 1]);
        }
    }

    private void Update()
    {
        
        for (int i = 0; i < allShowItem.Count; i++)
        {
            ShootBeamInDir(allShowItem[i].line, allShowItem[i].ballPos.position, allShowItem[i].dis);
        }
    }

    private void ShootBeamInDir(LineRenderer line, Vector3 start, float distance)
    {
        // Repeats the beam texture once per textureLengthScale of distance, so a distance of 0.6
        // with a scale of 0.3 gives 2 repeats. The offset scrolls by textureScrollSpeed per
        // second.
        line.sharedMaterial.mainTextureScale = new Vector2((distance) / textureLengthScale, 1f);
        line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);
    }
}
