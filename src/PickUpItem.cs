/*
 * Clicking the object passes its sprite, world position, id, display object and counts to the
 * inventory, removes it from GameManager's action items and finishes. A save restore adds it to
 * the inventory without a position and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickUpItem : ActionItem
{
    public Sprite Item;
    public int itemid = 0;
    public GameObject itemShow;
    public int totalNum = 1;
    public int hasNum = 1;
    void OnMouseDown()
    {
        if (enabled && canuse())
        {
            Inventory.instance.pickUpItem(Item, gameObject.transform.position, itemid, itemShow, totalNum, hasNum);
            GameManager.instance.deleteActionItem(this);
            setFinish();
        }
    }

    public override void doSaveFinish()
    {
        Inventory.instance.pickUpItemBySave(Item, itemid, itemShow, totalNum, hasNum);
        setSaveFinish();
        gameObject.SetActive(false);
    }
}
