/*
 * Target for an inventory tool. init prepares the optional animation, sets its visibility and
 * points its callback at playAnOver. Clicking while the matching tool is chosen blocks clicks,
 * plays the use sound and runs the animation, whose end restores clicks and finishes the item;
 * with no animation it finishes at once. A save restore shows the animation's end state unless it
 * is to be removed, consumes the tool and save-finishes.
 */
using UnityEngine;

public class UseItem : ActionItem
{
    public int itemId = 0;
    public BaseAnItem anObj;
    public bool needStartShow;
    public bool needEndRemove;

    public override void init()
    {
        if (anObj != null)
        {
            anObj.init();
            anObj.callBackFun = playAnOver;
            anObj.gameObject.SetActive(needStartShow);
        }
    }

    /// <summary>
    /// A hint is offered only while the item may turn on and the inventory reports the tool as
    /// usable.
    /// </summary>
    public override bool canShowTip()
    {
        if (canOn && Inventory.instance.checkCanUseToolById(itemId))
        {
            return true;
        }
        return false;
    }
    public override void showTip()
    {
        GameManager.instance.tipForUseTool(transform.position, itemId);
    }
    void OnMouseDown()
    {
        if (enabled && canuse() && Inventory.instance.chooseRightItem(itemId))
        {
            GameManager.instance.setCanNotClick();
            SoundManager.instance.playUseItemSnd();
            if (anObj != null)
            {
                anObj.gameObject.SetActive(true);
                anObj.doPlay();
            }
            else
            {
                playAnOver();
            }
        }
    }

    /// <summary>
    /// Expects anObj to be set whenever needEndRemove is true.
    /// </summary>
    public void checkRemove()
    {
        if (needEndRemove)
        {
            anObj.gameObject.SetActive(false);
        }
    }
    public void playAnOver()
    {
        GameManager.instance.setCanClick();
        setFinish();
    }

    public override void doSaveFinish()
    {
        print("doSaveFinish:" + itemId);
        if (anObj != null && !needEndRemove)
        {
            anObj.gameObject.SetActive(true);
            anObj.doEnd();
        }
        Inventory.instance.useToolById(itemId);
        setSaveFinish();
    }
}
