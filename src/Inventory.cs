using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Five-slot bar. Occupied slots stay packed at the front of allItem and empty ones at the back
/// with id -1, because useToolById moves a used slot to the end.
/// </summary>
public class Inventory : MonoBehaviour {

    public static Inventory instance;
    public Item[] allItem;
    public Camera uiCamera;
    public Camera winCamera;
    public Item selectItem;
    private Item popShowItem;
    public int selectItemId = -1;
    private int num = 5;
	void Awake () {
        instance=this;
        initInventory();
	}

    public void initInventory()
    {
        // Only the first num (5) entries are wired, so allItem needs at least five elements or
        // this throws.
        for (int i = 0; i < num; i++)
        {
            allItem[i].onDown = new Item.OnDown(onItemClick);
        }
    }

	void Start () {
		
       
    }

    public void pickUpItemBySave( Sprite item,int toolid ,GameObject show=null,int total=1,int has=1)
    {
        // A slot already holding this id takes the new count; otherwise the first empty slot takes
        // the tool. If all five slots hold other ids, nothing happens.
        for(int i=0;i<num;i++){
            if(allItem[i].id==toolid){
                allItem[i].updateNum(has);
                return;
            }else{
            if(allItem[i].id==-1){
                    allItem[i].getItemNow(toolid, item, total, has,show);
                return;
            }
            }
        }
    }
    /// <summary>
    /// com the world or win
    /// </summary>
    /// <param name="item"></param>
    /// <param name="worldPos"></param>
    public void pickUpItem(Sprite item, Vector3 worldPos, int toolid,  GameObject show = null,int total=1,int has=1,bool isWin=false)
    {
        SoundManager.instance.playPickUpSnd();
        Vector3 pos;
        // A tool picked up inside the pop window is seen by winCamera, so its screen point must
        // come from that camera.
        if(isWin){
            pos =popWinPosToScreen(worldPos);
        }else{
            pos= worldPosToScreen(worldPos);
        }

        for (int i = 0; i < num; i++)
        {
            if(allItem[i].id==toolid){
                allItem[i].addTheSame(pos,has);
                return;
            }else{
            if(allItem[i].id==-1){
                allItem[i].getItem(toolid, item, total, has, pos, show);
                return;
            }
            }
        }
    }

    public Vector3 worldPosToScreen(Vector3 worldPos)
    {         
        // World to screen through the main camera, then back to world through the UI camera, so
        // the fly-in starts at the object's spot on screen.
        Vector3 uiScreenPoint=Camera.main.WorldToScreenPoint(worldPos);
        return uiCamera.ScreenToWorldPoint(uiScreenPoint);
    }
   
    public Vector3 popWinPosToScreen(Vector3 worldPos)
    {
        Vector3 uiScreenPoint = winCamera.WorldToScreenPoint(worldPos);
        return uiCamera.ScreenToWorldPoint(uiScreenPoint);
    }

    public void chooseShowTool(){
        if(popShowItem!=null){
            onItemClick(popShowItem);
        }
    }
    private void onItemClick(Item item)
    {
        if (GameManager.instance.canNotUITouch || GameManager.instance.allCanNotTouch)
        {
            return;
        }
        // Clicking the selected slot again keeps the selection but still reopens its pop window.
        if(selectItem!=item){
            if (selectItem != null)
	        {
                selectItem.hideItemSelect();
            }
            selectItem = item;
            selectItem.showItemSelect();
            selectItemId = selectItem.id;
        }
        if(selectItem.popShow!=null){
            popShowItem = selectItem;
            GameManager.instance.showToolWin(selectItem.popShow);
        }
       
    }

    public void changeSelect(int _id,Sprite newShowImage,bool noShow=false){
        // Needs a current selection, or this throws.
        selectItem.showImage.sprite = newShowImage;
        selectItem.id = _id;
        if(noShow){
            selectItem.popShow = null;
        }
    }

    public void updateItem(int oldId,int _id, Sprite newShowImage, bool noShow = false)
    {
        for (int i = 0; i < num; i++)
        {
            if(allItem[i].id==oldId){
                allItem[i].showImage.sprite = newShowImage;
                allItem[i].id = _id;
                if (noShow)
                {
                    allItem[i].popShow = null;
                }
                break;
            }
        }
    }

    public bool chooseRightItem(int id,bool use=true)
    {
        print("chooseRightItem :" + id);
        if (selectItem != null)
        {
            if (selectItem.id == id)
            {
                if(use){
                    useSelectTool();
                }
                
                return true;
            }
            
        }
        
        return false;
    }

    public bool checkCanUseToolById(int id)
    {
        for (int i = 0; i < num; i++)
        {
            if (allItem[i].id == id)
            {
                // Only the first slot with this id is checked. A tool that is not fully collected
                // (hasItem false) reports false.
                if(allItem[i].hasItem){
                    return true;
                }else{
                    return false;
                }
                
            }
        }
        return false;
    }

    /// <summary>
    /// have id ,return the index, if not,return -1
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int checkHasToolById(int id)
    {
        for (int i = 0; i < num; i++)
        {
            if (allItem[i].id == id&&allItem[i].hasItem)
            {
                return i;
            }
        }
        return -1;
    }

    public Vector3 getPopWinItemPos()
    {
        for (int i = 0; i < num; i++)
        {
            if (allItem[i].popShow != null)
            {
                print("getPopWinItemPos!");
                return getToolPosById(allItem[i].id);
            }
        }
        // Vector3.zero also means "not found", and callers cannot tell it from a real position at
        // the origin.
        return Vector3.zero;
    }
    public Vector3 getToolPosById(int id)
    {
        for (int i = 0; i < num; i++)
        {
            if (allItem[i].id == id&&allItem[i].hasItem)
            {
                return allItem[i].transform.position;
            }
        }
        return Vector3.zero;
    }

    public void useToolById(int id){
        int index=checkHasToolById(id);
        if(index>=0){
            print("useToolById :" + index);
            Item needUse = allItem[index];
            // Removes the slot and compacts. Later slots shift one place left, both in the array
            // and on screen, and the emptied Item is reused as the last slot. Example with index
            // 1: the Items at 2, 3 and 4 take the positions of 1, 2 and 3, and the array becomes
            // [0,2,3,4,used].
            Vector3 pos = allItem[num - 1].transform.position;
            // Runs from the end so each position is copied before it is overwritten. The last
            // position is saved above for the reused slot.
            for(int i=num-1;i>index;i--){
                allItem[i].transform.position = allItem[i - 1].transform.position;
            }
            for (int i = index+1; i < num; i++)
            {
                allItem[i - 1] = allItem[i];
            }
            if(needUse.popShow!=null){
                Destroy(needUse.popShow.gameObject);
            }
            needUse.clear();
            if(selectItem==needUse){
                unSelect();
            }
            needUse.transform.position = pos;
            allItem[num - 1] = needUse;
        }else{
            print("Don't find tool with id "+id);
        }
    }

    public void chooseItem(int id){
        for (int i = 0; i < num; i++)
        {
            if (allItem[i].id == id)
            {
                setSelect(allItem[i]);
                break;
            }
        }
    }

    private void unSelect(){
        if(selectItem!=null){
            selectItem.hideItemSelect();
        }
        selectItem = null;
        selectItemId = -1;
    }

    private void setSelect(Item item)
    {
        unSelect();
        selectItem = item;
        item.showItemSelect();
        selectItemId = item.id;
    }

    public void useSelectTool(){
        // Throws if nothing is selected.
        useToolById(selectItem.id);
    }
}
