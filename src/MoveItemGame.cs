/*
 * Runs a sliding puzzle over eight slots, one of them empty. A click on a slot adjacent to the
 * empty one, per the lists in allConn, tweens its item across, and checkWin then compares every
 * slot with pass. Solving, a hint or a saved finish all lead to the same ending, in which endItem
 * rises and then bobs and spins endlessly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoveItemGame : ActionItem {
    int[] conn0 = { 1, 3 };
    int[] conn1 = { 0, 2, 7 };
    int[] conn2 = { 1, 3 };
    int[] conn3 = { 0, 2, 4 };
    int[] conn4 = { 3, 5 };
    int[] conn5 = { 4, 6 };
    int[] conn6 = { 5, 7 };
    int[] conn7 = { 1, 6 };

    /// <summary>
    /// Slot with no piece. allItemTransfor still keeps an entry for it, which is swapped like any
    /// other.
    /// </summary>
    int empty = 5;
    /// <summary>
    /// Fixed slot positions, indexed by slot.
    /// </summary>
    public List<Transform> allTransfor;
    /// <summary>
    /// Items by current slot; the digit at character 4 of each name identifies the item.
    /// </summary>
    public List<Transform> allItemTransfor;
    public Transform endItem;

    /// <summary>
    /// Target layout: pass[i] is the item digit that must sit in slot i, so slot 0 needs item 6 and
    /// item 0 belongs in slot 2.
    /// </summary>
    int[] pass = {  6, 4, 0, 7, 1, 5, 3, 2 };
    int[][] allConn;

    bool canDown;

    Transform temp;

    public override void init(){
        
        allConn = new int[8][] { conn0, conn1, conn2, conn3, conn4, conn5, conn6, conn7 };
        canDown = true;
    }

    /// <summary>
    /// Solves at once: each misplaced item tweens to the slot where pass expects its digit, then
    /// the slot objects are destroyed and endGame runs after 1.35 seconds. Tween targets are taken
    /// as positions before the destroy.
    /// </summary>
    public override void showTip(){
        GameManager.instance.setCanNotClick();
        playSnd();
        canDown = false;
        int temp;
        for (int i = 0; i < allItemTransfor.Count; i++){
            temp = int.Parse(allItemTransfor[i].name.Substring(4, 1));
            if (temp != pass[i])
            {
                temp = System.Array.IndexOf(pass, temp);
                allItemTransfor[i].DOMove(allTransfor[temp].position, 1);
            }
        }
        for (int i = 0; i < allTransfor.Count; i++)
        {
            Destroy(allTransfor[i].gameObject);
        }
        StartCoroutine(WaitAndRun(1.35f));
    }

    IEnumerator WaitAndRun(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        endGame();
    }
    void Update()
    {

        if (Input.GetMouseButtonDown(0) && canDown)
        {
            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100f))
            {
                if (hitInfo.collider.tag.Equals(Tags.actionItem))
                {
                    // The clicked object's name carries the slot index at character 4.
                    int tempOb = int.Parse(hitInfo.transform.name.Substring(4, 1));
                    if (tempOb != empty)
                    {
                        // Legal only if the clicked slot is listed as adjacent to the empty one.
                        // For example, with slot 5 empty, slots 4 and 6 can move, and the clicked
                        // slot becomes the new empty one.
                        for (int i = 0; i < allConn[empty].Length; i++)
                        {
                            if (allConn[empty][i] == tempOb)
                            {
                                playSnd();
                                allItemTransfor[tempOb].DOMove(allTransfor[empty].position, 1).OnComplete(this.checkWin);
                                temp = allItemTransfor[tempOb];
                                allItemTransfor[tempOb] = allItemTransfor[empty];
                                allItemTransfor[empty] = temp;
                                empty = tempOb;
                                // Input stays locked until the tween ends in checkWin.
                                canDown = false;
                                return;
                            }
                        }
                    }
                    print("down:" + hitInfo.transform.name + ":" + tempOb);
                }
            }
        }
    }

    /// <summary>
    /// Reopens input at the first slot whose item digit differs from pass; a full match ends the
    /// game.
    /// </summary>
    void checkWin()
    {
        for (int i = 0; i < allItemTransfor.Count; i++)
        {
            if (int.Parse(allItemTransfor[i].name.Substring(4, 1)) != pass[i])
            {
                canDown = true;
                return;
            }
        }

        endGame();

    }

    public void endGame() {
        GameManager.instance.setCanNotClick();
        playWinsnd();
        endItem.DOLocalMoveZ(0.05f, 0.5f).OnComplete(this.playan);
        print("endGameendGameendGame");
    }

    /// <summary>
    /// Runs once endItem reaches z 0.05. It starts an endless bob to 0.08 and back and a linear
    /// full turn every two seconds, then reopens clicks and finishes.
    /// </summary>
    public void playan()
    {

        endItem.DOLocalMoveZ(0.08f, 1.5f).SetLoops(-1,LoopType.Yoyo);
        endItem.DOLocalRotate(new Vector3(0, 0, 360), 2,RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        GameManager.instance.setCanClick();
        setFinish();
        print("playanplayanplayanplayan");
    }

    /// <summary>
    /// Rebuilds the solved board without tweens and starts endItem's endless animation directly; it
    /// calls setSaveFinish instead of setFinish.
    /// </summary>
    public override void doSaveFinish()
    {


        int temp;
        for (int i = 0; i < allItemTransfor.Count; i++)
        {
            temp = int.Parse(allItemTransfor[i].name.Substring(4, 1));
            if (temp != pass[i])
            {
                temp = System.Array.IndexOf(pass, temp);
                allItemTransfor[i].position = allTransfor[temp].position;
            }
        }
        for (int i = 0; i < allTransfor.Count; i++)
        {
            Destroy(allTransfor[i].gameObject);
        }

        Vector3 tempVecx = endItem.localPosition;
        tempVecx.z = 0.05f;
        endItem.localPosition = tempVecx;


        endItem.DOLocalMoveZ(0.08f, 1.5f).SetLoops(-1, LoopType.Yoyo);
        endItem.DOLocalRotate(new Vector3(0, 0, 360), 2, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        
        setSaveFinish(true);
    }

}
