/*
 * Looping carousel of seven level cards. Start sizes the card spacing from the screen width,
 * builds the cards and moves the strip to the current level. Pressing a card starts a drag that
 * Update follows; on release it picks a target slot and tweens there, and moveOver ends the auto
 * move. updatePos moves the card leaving one edge to the other side, scales cards by distance from
 * centre and hides far ones. A card's replay button opens a confirm window that blocks dragging
 * until answered.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectLevelScene :MonoBehaviour{
    public Sprite[] lvlSprite;

    public GameObject replayWin;

    public GameObject prefab;

    private int size = 7;

    private int lastIndex = 6;

    private List<GameObject> roomItemArr = new List<GameObject>();

    private int dis = 550;

    private bool isAuto;
    /// <summary>
    ///  停留的位置
    /// </summary>
    private int stageCenter;

    private bool isOnDrag;

    private int tempLvl;

    private int pos;
    /// <summary>
    /// Mouse Down的时候 mousePosition对应的x坐标
    /// </summary>
    private float startx;

    private float downTime;

    private float offx;

    private int outPos;

    private LevelItem curItem;

    private bool isMove;

    public bool allCanDown;

    private int needResetId;


    // Use this for initialization
    void Start()
    {

        replayWin.SetActive(false);
        allCanDown = true;
        // Spacing is half the screen plus 100; e.g. a 1080-wide screen gives dis 640 and outPos
        // 790, the distance beyond which cards are hidden.
        dis = Screen.width / 2 + 100;
        outPos = dis+150;
        initItem();
        
    }


    void showReplayWin(int id)
    {
        

        allCanDown = false;
        needResetId = id;
        replayWin.SetActive(true);
    }

    //start over level
    public void rePlayTheLevel()
    {
        Data.instance.replayTheLvl(needResetId);
        SceneManager.LoadScene("LoadingScene_UGUI");
        this.enabled = false;
    }

    public void cancelRePlay()
    {
        allCanDown = true;
        replayWin.SetActive(false);
    }

    #region Scrollview
    //选关界面
    void initItem()
    {

        for (int i = 0; i < size; i++)
        {
            GameObject roomItem = Instantiate(prefab);
            roomItem.transform.parent = transform;
            EventTriggerListener.Get(roomItem).onDown = OnItemDown;
            roomItem.transform.localPosition = new Vector3(i * dis, 0, 0);
            roomItem.transform.localScale = new Vector3(.9f,.9f,1);
            roomItem.tag = Tags.LvlItem;
            // Cards get levels 1 to 7, so lvlSprite needs at least seven entries; showReplayWin
            // becomes each card's reset callback.
            roomItem.GetComponent<LevelItem>().init(i+1,lvlSprite[i],showReplayWin);
            roomItemArr.Add(roomItem);
        }
        //data--selectlevel--default level
        Vector3 pos = new Vector3(( 8 - Data.instance.curLvl) * dis,  0, 0);
        // Offsets the strip by (8 - curLvl) slots; e.g. curLvl 1 puts it at 7 × dis.
        transform.localPosition = pos;
        for (int i = 0; i < size; i++)
        {
            // Called once per card, because each call moves at most one card across the edge.
            updatePos();
        }
        isMove = false;
        this.enabled = false;
    }

    private void OnItemDown(GameObject gameObject)
    {
        if (!isAuto&&allCanDown)
        {
            startx = Input.mousePosition.x;
            downTime = Time.time;
            // offx keeps the strip's offset to the pointer, so the drag moves the strip by exactly
            // the pointer's travel.
            offx = transform.localPosition.x - startx;
            isOnDrag = true;
        }
    }


    //scrollview 回弹，停止位置
    void Update()
    {
        if (isOnDrag || isAuto)
        {
            if (isOnDrag)
            {

                if (Input.GetMouseButtonUp(0))
                {
                    isOnDrag = false;
                    isAuto = true;
                    //当前位置
                    pos = (int)Mathf.Round( transform.localPosition.x / dis);
                    float d = Time.time - downTime;
                    //鼠标拖动的速度越大 那么越容易定位到前面几个
                    int num = Mathf.FloorToInt(d * 2500);
                    pos += (int)Mathf.Floor((Input.mousePosition.x - startx) / num);
                    if (Input.mousePosition.x > startx)
                    {
                        pos += 1;
                    }
                    isAuto = true;
                    transform.DOLocalMoveX(pos * dis, 0.5f).OnComplete(moveOver);
                    return;
                }
                else
                {
                    if (!isMove)
                    {
                        // A 10-pixel threshold separates a tap from a drag; only a real drag hides
                        // the centred card's buttons.
                        if (Mathf.Abs(Input.mousePosition.x - startx) > 10)
                        {
                            isMove = true;

                            if (curItem != null)
                            {
                                curItem.hideBtn();
                            }
                        }
                    }
                }
                transform.localPosition = new Vector3(offx + Input.mousePosition.x, 0, 0);
            }
            updatePos();
        }
    }

    void updatePos()
    {
        GameObject roomItem;
        //先判断往左移动还是往右移动 将移动到开外的位置拿出来放在另一侧
        if (roomItemArr[0].transform.localPosition.x + transform.localPosition.x > -480)
        {
            roomItem = roomItemArr[lastIndex];
            roomItemArr.RemoveAt(lastIndex);
            roomItemArr.Insert(0, roomItem);
            updateByMove(roomItem, roomItemArr[1], -1);
        }
        else if (roomItemArr[lastIndex].transform.localPosition.x + transform.localPosition.x < 480)
        {
            roomItem = roomItemArr[0];
            roomItemArr.RemoveAt(0);
            roomItemArr.Add(roomItem);
            updateByMove(roomItem, roomItemArr[size - 2], 1);
        }

        for (int i = 0; i < size; i++)
        {
            roomItem = roomItemArr[i];
            float distance = Mathf.Abs((stageCenter - roomItem.transform.localPosition.x) - transform.localPosition.x);
            if (distance < outPos)
            {
                // Scale falls 0.001 per pixel from 1.05, with a floor of 0.5; e.g. 300 pixels off
                // centre gives 0.75.
                float scale = Mathf.Max(1.05f - distance * 0.001f, 0.5f);
                roomItem.SetActive(true);
                roomItem.transform.localScale = new Vector3(scale, scale, 1);
                // Within 50 pixels of centre and at rest, the card becomes curItem and shows its
                // buttons.
                if (distance < 50)
                {
                    if (!isAuto && !isOnDrag )
                    {
                        curItem = roomItem.GetComponent<LevelItem>();
                        curItem.showBtn();
                    }
                }
            }
            else
            {
                roomItem.SetActive(false);
            }
        }
    }

    void moveOver()
    {
        isAuto = false;
        isMove = false;
        updatePos();
    }

    void updateByMove(GameObject newItem, GameObject oldItem, int dir)
    {
        newItem.transform.localPosition = new Vector3(oldItem.transform.localPosition.x + dir*dis, 0, 0);
    }

    #endregion
}
