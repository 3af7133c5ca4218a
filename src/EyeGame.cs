/*
 * Runs a two-side race game on a 30-cell track plus a goal cell; the player's pieces are tagged
 * fangchuiItem and the AI's are tagged diaoxiangItem. A throw from GunziContr arrives in
 * getGunziNum, which turns the side's number dial and then calls startCheck. startCheck tests each
 * piece of that side through checkItemMove, and findOneCanMove marks the legal ones. The player
 * clicks a marked cell in Update, while the AI chooses in aiDoSomeThing. Both paths end in
 * moveItem, whose tween completion runs checkRes to apply the special cells, count pieces borne
 * off and hand over the next throw. allItemTransform is the shared board state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EyeGame : ActionItem {

    /// <summary>
    /// Board cells: 0 to 29 are the track and 30 (allNum) is the goal cell a piece reaches when
    /// borne off. Each entry is the piece on that cell, or null.
    /// </summary>
    public Transform[] allItemTransform = new Transform[31];

    public Transform myNum;
    public Transform enNum;

    public GunziContr gunziContr;
    bool isMyStep;

    int curStep = 0;

    /// <summary>
    /// Number of track cells and also the goal cell's index, so loops up to allNum - 1 skip the
    /// goal cell.
    /// </summary>
    int allNum = 30;

    /// <summary>
    /// Highest cell a knocked-back piece may be sent to; the search runs down from here to 0 and
    /// takes the first empty cell.
    /// </summary>
    int reborn = 14;

    /// <summary>
    /// A move from below this cell must land on it or earlier, and a piece beyond it can only move
    /// by landing exactly on the goal. A piece ending a move on the next cell (26) is sent back
    /// through the reborn search.
    /// </summary>
    int flypos = 25;

    public List<Transform> allPosTransform;

    /// <summary>
    /// Start cells of the AI's legal moves for the current throw; filled only on the AI's turn, in
    /// rising cell order.
    /// </summary>
    List<int> findAllIndex = new List<int>();

    /// <summary>
    /// Pieces that reached the goal, kept hidden until resetAll lays them out again.
    /// </summary>
    List<Transform> backItem = new List<Transform>();

    public GameObject[] myWinShow;
    public GameObject[] aiWinShow;

    /// <summary>
    /// Pieces the player has borne off; it also indexes the next marker in myWinShow to hide, and
    /// reaching 5 wins.
    /// </summary>
    int myWinNum = 0;

    int aiWinNum = 0;

    /// <summary>
    /// Cell objects whose colliders were enabled as click targets, so moveItem can disable them
    /// again.
    /// </summary>
    List<GameObject> allCanDownObj = new List<GameObject>();

    /// <summary>
    /// Set only while the player has at least one legal move, letting Update accept a click.
    /// </summary>
    public bool canMove;

    /// <summary>
    /// Renderers given a red rim as legal moves, kept so moveItem can turn them back to black.
    /// </summary>
    List<MeshRenderer> allShowRenderer = new List<MeshRenderer>();

    /// <summary>
    /// Disables the click colliders on the track cells so no cell can be picked before startCheck
    /// marks the legal moves.
    /// </summary>
    public override void init() {
        for (int i = 0; i < allNum; i++) {
            allPosTransform[i].gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        isMyStep = true;
    }

    public override void showTip(){

        winGame();

    }

    public override void turnOn()
    {
        print("xxxturnOn:" + transform.name + ":" + canOn);
        if (canOn)
        {
            // Throws reported by the sticks now go to getGunziNum, and the player throws first.
            gunziContr.callBackFun = this.getGunziNum;
            gunziContr.canClick = true;
            for (int i = 0; i < allNum; i++)
            {
                if (allItemTransform[i] != null)
                {
                    allItemTransform[i].gameObject.SetActive(true);
                    // Material slot 1 carries the rim highlight; black is the unmarked look that
                    // findOneCanMove turns red.
                    allItemTransform[i].gameObject.GetComponent<MeshRenderer>().materials[1].SetColor("_RimColor", Color.black);
                    // Only pieces on odd cells are reparented under their cell and snapped onto it
                    // here.
                    if(i % 2 == 1){
                        allItemTransform[i].parent = allPosTransform[i];
                        allItemTransform[i].localPosition = Vector3.zero;
                    }

                }
            }
            enabled = true;
        }

            
    }

    public void readyOn()
    {
        print("readyOn:" + transform.name);
        gunziContr.gameObject.SetActive(true);
        // Shows pieces cell by cell and stops at the first empty cell, so pieces after a gap are
        // left as they are.
        for (int i = 0; i < allNum; i++)
        {
            if (allItemTransform[i] != null)
            {
                allItemTransform[i].gameObject.SetActive(true);
            }
            else
            {
                return;
            }
        }


    }

    public void startCheck()
    {

        // Counts pieces of the side to move found so far; together with that side's borne-off
        // count it reaches 5 once every piece is checked.
        int tempnum = 0;
        for (int i = 0; i < allNum; i++)
        {

            if (allItemTransform[i] != null)
            {
                if (isMyStep && allItemTransform[i].tag.Equals(Tags.fangchuiItem))
                {
                    tempnum++;
                    checkItemMove(i);
                }
                else if(!isMyStep && allItemTransform[i].tag.Equals(Tags.diaoxiangItem)){
                    tempnum++;
                    checkItemMove(i);
                }
            }
            // Five pieces per side, so once the found pieces plus the borne-off ones make five, no
            // later cell can hold another and the scan stops.
            if (isMyStep && tempnum + myWinNum == 5 || (!isMyStep && tempnum + aiWinNum == 5))
            {
                break;
            }
        }
        // With no legal move the side loses the throw; checkRes(false) skips the board effects and
        // only decides who throws next.
        if (allCanDownObj.Count > 0)
        {
            if (isMyStep)
            {
                canMove = true;
            }
            else
            {
                aiDoSomeThing();
            }

        }
        else
        {
            checkRes(false);
        }
    }

    /// <summary>
    /// Chooses the AI's move in this order: a move that lands exactly on the goal, then a move onto
    /// an occupied cell, then one landing on flypos, and otherwise the rearmost piece.
    /// </summary>
    void aiDoSomeThing(){
        int tempLen = findAllIndex.Count;
        if(tempLen == 1){
            
            moveItem(findAllIndex[0]);
        }
        else{
            for(int i = 0; i < tempLen; i++){
                if(findAllIndex[i] + curStep == allNum){
                    moveItem(findAllIndex[i]);
                    return;
                }
                
            }
            int tempOb = -1;
            for(int i = 0; i < tempLen; i++){
                // Overwritten on each match, so the last candidate wins. For example, with
                // candidates 3 and 10, a throw of 2 and both 5 and 12 occupied, piece 10 moves.
                if(allItemTransform[findAllIndex[i] + curStep] != null){
                    tempOb = findAllIndex[i];
                }
            }
            if(tempOb !=-1){
                moveItem(tempOb);
                return;
            }
            for (int i = 0; i < tempLen; i++)
            {
                if(findAllIndex[i] + curStep == flypos){
                    moveItem(findAllIndex[i]);
                    return;
                }
            }
            moveItem(findAllIndex[0]);
        }

    }

    /// <summary>
    /// Receives a throw of 1 to 5 and turns the moving side's dial before startCheck runs. Each
    /// step is 72 degrees, a fifth of a turn, so a throw of 3 sets z to -144.
    /// </summary>
    void getGunziNum(int num)
    {
        print("get num:" + num);
        curStep = num;
        if (isMyStep)
        {
            myNum.DOLocalRotate(new Vector3(0, -90, -(curStep - 1) * 72), 1).OnComplete(this.startCheck);
        }
        else
        {
            enNum.DOLocalRotate(new Vector3(0, -90, -(curStep-1) * 72), 1).OnComplete(this.startCheck);
        }
    }

    /// <summary>
    /// Decides whether the piece at index may move curStep cells and, if so, marks it through
    /// findOneCanMove; each early return rules the move out.
    /// </summary>
    void checkItemMove(int index){
        int toIndex = index + curStep;
        string tempTa = allItemTransform[index].tag;
        if (toIndex > allNum)
        {
            return;
        }
        // From 23, a throw of 2 lands on flypos and is allowed, while a throw of 3 would pass it
        // and is refused.
        if(index < flypos && toIndex > flypos){

            return;
        }
        // A piece on cells 26 to 29 needs the exact throw to the goal, while a piece standing on
        // flypos may move to any cell up to the goal.
        if (index > flypos && toIndex != allNum)
        {
            return;
        }
        // Landing on an occupied cell is refused if the piece there is the mover's own. It is also
        // refused if either neighbouring cell holds a piece whose tag differs from the mover's,
        // because that partner guards it.
        if (allItemTransform[toIndex] != null)
        {
            
            if(tempTa.Equals(allItemTransform[toIndex].tag)){
                return;
            }

            if (allItemTransform[toIndex + 1] != null)
            {
                if (!tempTa.Equals(allItemTransform[toIndex + 1].tag))
                {

                    return;
                }
            }
            if (allItemTransform[toIndex-1] != null)
            {
                
                if (!tempTa.Equals(allItemTransform[toIndex-1].tag))
                {
                    
                    return;
                }
            }
            findOneCanMove(index);

        }
        else{
            
            // A throw of 4 or 5 crosses at least three cells, so only these need a blockade check.
            // The scan finds the first opponent piece crossed and counts the run from it; three in
            // a row refuse the move, such as from 2 with a throw of 5 and opponents on 3, 4 and 5.
            // An empty cell or an own piece ends the scan.
            if (curStep > 3)
            {
                bool ishave = false;
                int num = 0;
                for (int i = index + 1; i < toIndex; i++)
                {
                    if(ishave){
                        if(allItemTransform[i] == null || allItemTransform[i].tag.Equals(tempTa)){
                            break;
                        }
                        num++;
                        if(num == 3){
                            return;
                        }
                    }
                    else{
                        if(allItemTransform[i] != null && !allItemTransform[i].tag.Equals(tempTa)){
                            num++;
                            ishave = true;
                        }
                    }
                }
            }
            findOneCanMove(index);
        }
    }

    /// <summary>
    /// Marks the piece with a red rim and enables the collider of the cell it stands on, so the
    /// player clicks the start cell rather than the landing cell.
    /// </summary>
    void findOneCanMove(int index){
        print("findOneCanMove:" + index + ":" + (index + curStep));
        if(!isMyStep)
            findAllIndex.Add(index); 
        MeshRenderer tempM = allItemTransform[index].gameObject.GetComponent<MeshRenderer>();
        tempM.materials[1].SetColor("_RimColor", Color.red);
        allShowRenderer.Add(tempM);
        allPosTransform[index].gameObject.GetComponent<BoxCollider>().enabled = true;
        allCanDownObj.Add(allPosTransform[index].gameObject);
    }

    /// <summary>
    /// While canMove is set, a click whose ray (up to 100 units) hits an object named from posItem
    /// moves the piece on that cell. The cell index comes from the object's position in
    /// allPosTransform.
    /// </summary>
    void Update()
    {

        if (canMove&&Input.GetMouseButtonDown(0))
        {

            RaycastHit hitInfo;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100f))
            {
                print(hitInfo.collider.transform.name + ":" + hitInfo.collider.transform.name.IndexOf("posItem"));

                if (hitInfo.collider.transform.name.IndexOf("posItem") == 0){
                    moveItem(allPosTransform.IndexOf(hitInfo.collider.transform));
                }
                
            }
        }
    }

    /// <summary>
    /// Clears every move marker first so no further pick is possible, then moves the piece. The
    /// mover's tween completion carries the turn on through moveOver.
    /// </summary>
    void moveItem(int index){
        
        for (int i = 0; i < allShowRenderer.Count;i++){
            allShowRenderer[i].materials[1].SetColor("_RimColor",Color.black);
        }
        allShowRenderer.Clear();
        for (int i = 0; i < allCanDownObj.Count; i++)
        {
            allCanDownObj[i].GetComponent<BoxCollider>().enabled = false;
        }
        allCanDownObj.Clear();
        findAllIndex.Clear();
        canMove = false;
        Transform firstItem = allItemTransform[index];

        int toIndex = index + curStep;
        Transform secItem = allItemTransform[toIndex];
        firstItem.parent = allPosTransform[toIndex];
        firstItem.DOLocalMove(Vector3.zero,1).OnComplete(this.moveOver);
        allItemTransform[toIndex] = firstItem;
        // The start cell is emptied before the knock-back search below, so the mover's old cell
        // can take the hit piece if it lies at or below reborn.
        allItemTransform[index] = null;
        if (secItem != null)
        {

            // A piece hit beyond flypos goes to the highest empty cell from reborn down. For
            // example, a piece from 25 with a throw of 2 that hits 27 sends that piece to 14 if 14
            // is free, otherwise to 13, and so on. A piece hit earlier on the track swaps into the
            // mover's start cell.
            if (toIndex > flypos)
            {
                for (int i = reborn; i >= 0; i--)
                {
                    
                    if (allItemTransform[i] == null)
                    {
                        secItem.parent = allPosTransform[i];
                        secItem.DOLocalMove(Vector3.zero, 1);
                        allItemTransform[i] = secItem;
                        break;
                    }
                }
            }
            else{
                secItem.parent = allPosTransform[index];
                secItem.DOLocalMove(Vector3.zero, 1);
                allItemTransform[index] = secItem;
            }


        }

    }

    void moveOver(){
        checkRes(true);
    }

    /// <summary>
    /// needCheck is true only after a move. In that case a piece on cell 26 is sent back, and a
    /// piece on the goal is hidden and counted, with the fifth ending the game for that side.
    /// </summary>
    void checkRes(bool needCheck)
    {
        print("moveOver needCheck:" + needCheck);
        if (needCheck)
        {

            if (allItemTransform[flypos + 1] != null)
            {
                for (int i = reborn; i >= 0; i--)
                {
                    if (allItemTransform[i] == null)
                    {
                        allItemTransform[flypos + 1].parent = allPosTransform[i];
                        allItemTransform[flypos + 1].DOLocalMove(Vector3.zero, 1);
                        allItemTransform[i] = allItemTransform[flypos + 1];
                        allItemTransform[flypos + 1] = null;
                        break;
                    }
                }
            }
            if (allItemTransform[allNum] != null)
            {
                allItemTransform[allNum].gameObject.SetActive(false);
                backItem.Add(allItemTransform[allNum]);
                allItemTransform[allNum] = null;
                if (isMyStep)
                {
                    myWinShow[myWinNum].SetActive(false);
                    myWinNum++;
                    if (myWinNum == 5)
                    {
                        print("wwwwwwwwwwwwwwwww");
                        winGame();
                        return;
                    }
                }
                else
                {
                    aiWinShow[aiWinNum].SetActive(false);
                    aiWinNum++;
                    if (aiWinNum == 5)
                    {
                        print("lllllllllllllllll");
                        // An AI win does not finish the puzzle; the board is laid out again for a
                        // new round.
                        resetAll();
                        return;
                    }
                }
            }
        }

        // Only throws of 2 and 3 pass the turn, so 1, 4 and 5 let the same side throw again, even
        // after a throw with no legal move.
        if (curStep == 2 || curStep == 3)
        {
            isMyStep = !isMyStep;
        }

        if (isMyStep)
        {
            gunziContr.canClick = true;
        }
        else
        {
            // The AI throws at once through the sticks, which call back into getGunziNum.
            gunziContr.autoRun();
        }

    }

    /// <summary>
    /// Hides the pieces still on track cells and marks the puzzle finished.
    /// </summary>
    void winGame(){

        for (int i = 0; i < allNum; i++)
        {
            if (allItemTransform[i] != null)
            {
                allItemTransform[i].gameObject.SetActive(false);
            }
        }
        setFinish();
    }

    /// <summary>
    /// Starts a new round with the player to move. Pieces still on the board, in cell order, and
    /// then the borne-off pieces are laid out with the player's on cells 1, 3, 5 and so on and the
    /// AI's on cells 0, 2, 4 and so on.
    /// </summary>
    void resetAll(){
        isMyStep = true;
        int firstnum = 1;
        int secnum = 0;
        // Read from a copy of the cells, as a piece's new cell may be its own or one not read yet.
        Transform[] oldItem = (Transform[])allItemTransform.Clone();
        // Only cells 0 to 29 are cleared; the goal cell is already empty because checkRes empties
        // it before calling here.
        System.Array.Clear(allItemTransform, 0, allNum);

        for (int i = 0; i < allNum; i++)
        {
            if (oldItem[i] != null)
            {
                if (oldItem[i].tag.Equals(Tags.fangchuiItem))
                {
                    allItemTransform[firstnum] = oldItem[i];
                    allItemTransform[firstnum].parent = allPosTransform[firstnum];
                    allItemTransform[firstnum].DOLocalMove(Vector3.zero, 0.8f);
                    firstnum += 2;
                }
                else
                {
                    allItemTransform[secnum] = oldItem[i];
                    allItemTransform[secnum].parent = allPosTransform[secnum];
                    allItemTransform[secnum].DOLocalMove(Vector3.zero, 0.8f);
                    secnum += 2;
                }
            }
        }
        for (int i = 0; i < backItem.Count; i++)
        {
            if (backItem[i].tag.Equals(Tags.fangchuiItem))
            {
                allItemTransform[firstnum] = backItem[i];
                allItemTransform[firstnum].parent = allPosTransform[firstnum];
                allItemTransform[firstnum].DOLocalMove(Vector3.zero, 0.8f);
                // Borne-off pieces were hidden in checkRes, so they are shown again.
                allItemTransform[firstnum].gameObject.SetActive(true);
                firstnum += 2;
            }
            else
            {
                allItemTransform[secnum] = backItem[i];
                allItemTransform[secnum].parent = allPosTransform[secnum];
                allItemTransform[secnum].DOLocalMove(Vector3.zero, 0.8f);
                allItemTransform[secnum].gameObject.SetActive(true);
                secnum += 2;
            }
        }
        for (int i = 0; i < 5; i++)
        {
            myWinShow[i].SetActive(true);
            aiWinShow[i].SetActive(true);
        }
        backItem.Clear();
        StartCoroutine(WaitAndRun(1));
        myWinNum = 0;
        aiWinNum = 0;
    }
    /// <summary>
    /// Reopens the sticks only after the 0.8 second layout tweens have finished.
    /// </summary>
    IEnumerator WaitAndRun(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        gunziContr.canClick = true;
    }
}
