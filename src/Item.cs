/*
 * Drives one inventory slot: its icon, selection frame and a collected/total counter. New items
 * and extra pieces either arrive at once or fly into the slot with DOTween, and in each case
 * addTheSame applies the count when they land. A slot becomes usable (hasItem) only when its count
 * reaches the total, and only then does a click reach the inventory through onDown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Item : MonoBehaviour {

    public Image showImage;
    public Image selectImage;
    public int id = -1;
    public Text num;
    public bool hasItem;
    public int posIndex;
    public GameObject popShow;
    private int curNum;
    private int totalNum;
    private float moveTime = 0.618f;

    private Image tempImage;
    private int curhas;

    /// <summary>
    /// Slots start empty, with icon, frame and counter hidden.
    /// </summary>
    private void Awake()
    {
        showImage.gameObject.SetActive(false);
        selectImage.gameObject.SetActive(false);
        num.gameObject.SetActive(false);
    }
    public delegate void OnDown(Item item);
    public OnDown onDown;
    /// <summary>
    ///  just update num
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="show"></param>
    public void getItemNow(int _id, Sprite show,int _totalNum,int _has, GameObject _popShow = null)
    {
        // Fills the slot and counts its pieces at once, with no animation; Inventory uses this
        // when restoring from a save.
        id = _id;
        showImage.sprite = show;
        showImage.gameObject.SetActive(true);
        popShow = _popShow;
        totalNum = _totalNum;
        curhas = _has;
        addTheSame();
    }

    /// <summary>
    /// The icon is placed at the world position pos and tweened back to the slot's centre; the
    /// pieces are counted only when the tween completes.
    /// </summary>
    public void getItem(int _id, Sprite show,int _totalNum,int _has,Vector3 pos, GameObject _popShow = null)
    {
        id = _id;
        showImage.sprite = show;
        showImage.gameObject.SetActive(true);
        showImage.transform.position = pos;
        popShow = _popShow;
        totalNum = _totalNum;
        curhas = _has;
        showImage.transform.DOLocalMove(Vector3.zero, moveTime).OnComplete(addTheSame);
    }

    public void addTheSame(Vector3 pos, int _has)
    {
        
        // A copy of the icon flies in so the icon already in the slot stays put. Each copy brings
        // its own pieces when it lands, where addTheSame destroys it.
        Image copy = Instantiate(showImage,pos,Quaternion.identity,showImage.transform.parent);
        copy.transform.DOLocalMove(Vector3.zero, moveTime).OnComplete(() => moveTheSameOver(copy, _has));
    }

    /// <summary>
    /// Stores the copy so that addTheSame can destroy it after counting.
    /// </summary>
    void moveTheSameOver(Image copy, int _has){
        curhas = _has;
        tempImage = copy;
        addTheSame();
    }

    public void updateNum(int num){
        curhas = num;
        addTheSame();
    }

    public void addTheSame()
    {
        curNum += curhas;
        print("addTheSame:" + curNum+" curHas:"+curhas);
        // The counter shows only for items needing more than one piece. With total 3 and one piece
        // per pickup it reads 1/3, then 2/3, then 3/3, and the last one sets hasItem.
        if (totalNum>1)
        {
            this.num.text = curNum + "/" + totalNum;
            this.num.gameObject.SetActive(true);
        }

        // Completion needs an exact match with totalNum.
        if (curNum == totalNum)
        {
            hasItem = true;
        }

        if (tempImage != null)
        {
            Destroy(tempImage.gameObject);
        }
        // Pieces are counted once; a second call adds nothing.
        curhas = 0;
    }
    public void onItemSelect()
    {
        // Clicks on incomplete items are ignored; onDown is set by Inventory.initInventory.
        if (hasItem)
        {
            onDown(this);
        }
    }

    /// <summary>
    /// totalNum and popShow are left as they are; the next getItem or getItemNow sets them again.
    /// </summary>
    public void clear()
    {
        num.gameObject.SetActive(false);
        showImage.gameObject.SetActive(false);
        selectImage.gameObject.SetActive(false);
        id = -1;
        curNum = 0;
        hasItem = false;
    }

    public void showItemSelect(){
        selectImage.gameObject.SetActive(true);
    }
    public void hideItemSelect()
    {
        selectImage.gameObject.SetActive(false);
    }
}
