/*
 * Shop panel backed by Unity IAP. Start registers three consumable products and initialises
 * purchasing with this object as listener. OnPurchase buys by index into the controller's product
 * list, with a flag blocking overlapping requests. ProcessPurchase maps the product id to a hint
 * amount added through Data.instance. A free hint comes from a rewarded video whose callback is
 * getTipsByStore, and after any grant updateNum refreshes the free button, the count text and the
 * game's hint display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;

public class MyStore : MonoBehaviour,IStoreListener {


    public Button seeAdBtn;//see 按钮
    private bool canSeeAd;//下一次是否可以看广告


    public bool isUI;
    //数量值文本
    public Text numTxt;
    #region google 买item接口

    // billing
    private IStoreController controller;
    private ConfigurationBuilder builder;
    private bool m_PurchaseInProgress;



    private string itemid1 = "com.egyptianmuseum.buy199";
    private string itemid2 = "com.egyptianmuseum.buy499";
    private string itemid3 = "com.egyptianmuseum.buy799";

    private string itemid4 = "free";

    // Use this for initialization
    private void Start()
    {

        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(itemid1, ProductType.Consumable);
        builder.AddProduct(itemid2, ProductType.Consumable);
        builder.AddProduct(itemid3, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);

    }

    public void updateNum(bool needan=false)
    {
       
        // The free button is usable only when a rewarded video is loaded and Data.instance allows
        // another free hint.
        if (MyAd.Instance().hasVideoAd() && Data.instance.canShowFreeH())
        {
            seeAdBtn.interactable = true;
        }
        else
        {
            seeAdBtn.interactable = false;
        }
        if (numTxt!=null)
        {
        if (needan)
        {
              
                // When animated, the text grows to 1.25 over half a second; anOver then writes the
                // new count and shrinks it back, so the number changes at the peak.
                numTxt.transform.DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.5f).OnComplete(anOver);
        }
            else
        {
                numTxt.text=Data.instance.TipNum.ToString();
        }
        }
        // The check lets the panel run when no GameManager exists.
        if (GameManager.instance!=null)
        {
            GameManager.instance.updateTipNum();
        }

    }
    public void anOver()
    {
        numTxt.text = Data.instance.TipNum.ToString();
        numTxt.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
    }
    //始化
    public  void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    // 初始化失败
    public  void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public  void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        m_PurchaseInProgress = false;
    }

    /// <summary>
    /// Returning Complete tells the store the consumable is delivered; finish has already added its
    /// hints.
    /// </summary>
    public  PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
         string id = e.purchasedProduct.definition.id;
        finish(id);
        m_PurchaseInProgress = false;
        return PurchaseProcessingResult.Complete;
    }

    private void finish(string itemId)
    {
        // Paid items give 5, 13 and 25 hints and the free one gives 1. An unknown id adds nothing
        // but still refreshes the display.
        if (itemId == itemid1)
        {
            Data.instance.addTip(5);
        }
        else if (itemId == itemid2)
        {
            Data.instance.addTip(13);
        }
        else if (itemId == itemid3)
        {
            Data.instance.addTip(25);
        }
        else if (itemId == itemid4)
        {
            Data.instance.addTip(1);
        }

        updateNum(true);
    }

    private void getTipsByStore()
    {
        // Marks the free hint as taken in Data.instance, then grants one hint through the same
        // path as a purchase.
        Data.instance.hasGetFreeHints();
        finish(itemid4);
    }





    public  void OnPurchase(int m_SelectedItemIndex)
    {
        print("ffdsfsfdsdf");
        if (m_PurchaseInProgress)
        {
            Debug.Log("Please wait, purchasing ...");

            return;
        }

        // OnPurchaseFailed or ProcessPurchase clears the flag. The index must be valid for
        // controller.products.all, and controller is set only in OnInitialized.
        m_PurchaseInProgress = true;

        controller.InitiatePurchase(controller.products.all[m_SelectedItemIndex]);
    }
    #endregion


     public void onBuyItem1()
    {
        OnPurchase(0);
    }

    public void onBuyItem2()
    {
        OnPurchase(1);
    }
    public void onBuyItem3()
    {
        OnPurchase(2);
    }
    public void onBuyItem4()
    {
        // The callback is set before showing, so MyAd's reward event grants the hint; the button
        // stays disabled until updateNum re-checks it.
        MyAd.Instance().gettipBack = getTipsByStore;
        seeAdBtn.interactable = false;
        MyAd.Instance().showRewardVideo(true);

    }

    public void onTestBuy()
    {

        finish(itemid3);
    }

    public void onClose()
    {
        GameManager.instance.setCanClick();
        gameObject.SetActive(false);
    }
    public void onUse()
    {
       
    }
  



}
