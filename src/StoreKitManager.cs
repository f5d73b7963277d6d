/*
 * A single persistent component builds the gem store and forwards store and purchase results to
 * static events. On creation, Init fills the static product list with five gem packs and lays out
 * one sale button per pack. It then hands those packs, plus a monthly remove-ads subscription, to
 * Purchaser and starts purchasing. Native callbacks arrive as delimited strings through the public
 * lowercase methods, which parse them and raise the matching static event. Show slides the store
 * panel in or out and fades its backdrop, and the backdrop's click closes the panel again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using biscuit;

public class StoreKitManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; IsShowing and Show read it without a null check, so they need a live
    /// instance.
    /// </summary>
    public static StoreKitManager instance = null;

    [SerializeField] GameObject container = null;
    [SerializeField] UISprite background;
    [SerializeField] ButtonSale firstItemSale;

    /// <summary>
    /// Static, so products added by Init stay in the list for the life of the process; Init is the
    /// only code here that adds to it.
    /// </summary>
    public static List<StoreKitProduct> products = new List<StoreKitProduct>();

    public delegate void ProductListReceivedEventHandler (List<StoreKitProduct> productList);
    public delegate void ProductPurchasedEventHandler (string productIdentifier,string receipt,int quantity);
    public delegate void StoreKitErrorEventHandler (string error);
    public delegate void ValidateReceiptSuccessfulEventHandler ();

    public static event ProductPurchasedEventHandler purchaseSuccessful;
    public static event ProductListReceivedEventHandler productListReceived;
    public static event StoreKitErrorEventHandler productListRequestFailed;
    public static event StoreKitErrorEventHandler purchaseFailed;
    public static event StoreKitErrorEventHandler purchaseCancelled;
    public static event StoreKitErrorEventHandler receiptValidationFailed;
    public static event ValidateReceiptSuccessfulEventHandler receiptValidationSuccessful;

    /// <summary>
    /// Panel height in unscaled units, used by GetHeightSize to work out where the hidden panel
    /// sits.
    /// </summary>
    private int contentHeight = 400;

    DeviceOrientation orientation;

    bool isShowing = false;
    public static bool IsShowing {
        get {
            return instance.isShowing;
        }
    }

    void Awake()
    {
        Debug.Log("StoreKitManager Awake");
        // A second copy, for example from reloading a scene, destroys itself at once, so Init and
        // its button cloning run only once.
        if (instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;
        instance.Init ();
        this.gameObject.name = this.GetType().ToString();
        DontDestroyOnLoad(this.gameObject);
    }

    public void Start ()
    {
        Debug.Log("StoreKitManager Start");

        AdjustOrientation ();

        Debug.Log("StoreKitManager Start 2");

        Debug.Log("StoreKitManager Start 3");

    }

    # region Event Handlers
    public void Update ()
    {
        // Polled every frame, so AdjustOrientation runs only when the device reports a new
        // orientation.
        if (orientation != Input.deviceOrientation)
        {
            AdjustOrientation ();
        }
    }

    public void AdjustOrientation() {
        orientation = Input.deviceOrientation;

        // Only the two landscape cases change the screen; portrait, face-up and unknown are
        // recorded but leave the current screen orientation as it is.
        switch (orientation)
        {
            case DeviceOrientation.LandscapeRight:
                if (Screen.orientation != ScreenOrientation.LandscapeRight) {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                }
                break;
            case DeviceOrientation.LandscapeLeft:
                if (Screen.orientation != ScreenOrientation.LandscapeLeft) {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
                break;
        }
    }

    /** Purchase Events **/
    public void productPurchased(string returnValue)
    {
        Debug.Log("StoreKitManager: productPurchased");
        // Expects "id|||receipt|||quantity"; for example "woc.one|||abc|||1" gives id "woc.one",
        // receipt "abc" and quantity 1. Empty fields are dropped, so an empty receipt leaves two
        // parts and the message goes to purchaseFailed.
        string[] returnContent = returnValue.Split(new string[] { "|||" }, System.StringSplitOptions.RemoveEmptyEntries);
        if (returnContent.Length != 3)
        {
            if (purchaseFailed != null)
            {
                purchaseFailed("Could not parse receipt information: " + returnValue);
            }
            return;
        }
        string productIdentifier = returnContent[0];
        string receipt = returnContent[1];
        int quantity = int.Parse(returnContent[2]);

        // The receipt goes to GameManager before any purchaseSuccessful subscriber is told of the
        // purchase.
        GameManager.ValidateIPhoneIAP(receipt);

        if (StoreKitManager.purchaseSuccessful != null)
        {
            StoreKitManager.purchaseSuccessful(productIdentifier, receipt, quantity);
        }
    }

    public void productPurchaseFailed(string error)
    {
        HeaderMenu.DisplayServerMessage(false);
        Debug.Log("StoreKitManager: productPurchaseFailed");
        if (purchaseFailed != null)
        {
            purchaseFailed(error);
        }
    }

    public void productPurchaseCancelled(string error)
    {
        HeaderMenu.DisplayServerMessage(false);
        Debug.Log("StoreKitManager: productPurchaseCancelled");
        if (purchaseCancelled != null)
        {
            purchaseCancelled(error);
        }
    }

    /** Product List Events **/
    public void productsReceived(string productString)
    {
        Debug.Log("StoreKitManager: productsReceived");
        List<StoreKitProduct> productList = new List<StoreKitProduct>();

        // Products are separated by four bars, and each part is parsed by
        // StoreKitProduct.productFromString. An empty string gives an empty list, and
        // productListReceived still fires with it.
        string[] productStringArray = productString.Split(new string[] { "||||" }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < productStringArray.Length; i++)
        {
            productList.Add(StoreKitProduct.productFromString(productStringArray[i]));
        }

        if (productListReceived != null)
        {
            productListReceived(productList);
        }
    }

    public void productsRequestDidFail(string error)
    {
        if (productListRequestFailed != null)
        {
            productListRequestFailed(error);
        }
    }

    /** Receipt Validation Events **/
    public void validateReceiptFailed(string error)
    {
        if (receiptValidationFailed != null)
        {
            receiptValidationFailed(error);
        }
    }

    public void validateReceiptFinished(string statusCode)
    {
        // Only the exact string "0" counts as success; any other code, including an empty one, is
        // reported through receiptValidationFailed.
        if (statusCode == "0")
        {
            if (receiptValidationSuccessful != null)
            {
                receiptValidationSuccessful();
            }
        }
        else
        {
            if (receiptValidationFailed != null)
            {
                receiptValidationFailed("Receipt validation failed with statusCode: " + statusCode);
            }
        }
    }

    # endregion
    /// <summary>
    /// Each call toggles the panel, so the same call opens it and closes it, and calBack runs after
    /// the tween completes.
    /// </summary>
    public static void Show(Action calBack)
    {
        instance.isShowing = !instance.isShowing;
        if (instance.isShowing) {
            instance.background.gameObject.SetActive (true);
            // The tween time is scaled by Time.timeScale, so at a time scale of 0.5 the slide is
            // set to 0.25 seconds.
            iTween.MoveTo(instance.container, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.5f * Time.timeScale, "islocal", true,
                "onupdate", (Action<System.Object>)((val) => {
                    // Each update moves the backdrop alpha a fraction of 10 × deltaTime of the way
                    // toward 1; at 60 fps that is about a sixth of the remaining gap per frame.
                    instance.background.color = new Color(0, 0, 0, Mathf.Lerp(instance.background.color.a, 1f, Time.deltaTime * 10f));
                }),
                "onComplete", (Action)(() => {
                    if (calBack != null)
                        calBack();
                })));
        }
        else {
            // Hidden position is below the origin by GetHeightSize, so the panel slides down out
            // of view.
            iTween.MoveTo(instance.container, iTween.Hash("position", new Vector3(0, -instance.GetHeightSize(), 0), "time", 0.5f * Time.timeScale, "islocal", true,
                "onupdate", (Action<System.Object>)((val) => {
                    instance.background.color = new Color(0, 0, 0, Mathf.Lerp(instance.background.color.a, 0, Time.deltaTime * 10f));
                }), 
                "onComplete", (Action)(() => {
                    if (calBack != null)
                        calBack();
                    // The backdrop is switched off only after calBack returns, so the callback
                    // still sees it active.
                    instance.background.gameObject.SetActive (false);
                })));
        }
    }

    float GetHeightSize() {
        // Uses the x scale for a vertical size and adds a 50-unit margin; at scale 0.5 this gives
        // 400 × 0.5 + 50 = 250.
        return contentHeight * transform.localScale.x + 50;
    }

    void Init() {
        // The number field is the crystal amount that OnSuccess later credits to the player; the
        // identifiers are also the store product IDs given to Purchaser.
        StoreKitProduct p = new StoreKitProduct ();
        p.currencySymbol = "$";
        p.number = 80;
        p.price = "0.99";
        p.productIdentifier = "woc.one";
        p.icon = "InAppGem1";
        p.description = "Pile of gems";

        products.Add (p);

        p = new StoreKitProduct ();
        p.currencySymbol = "$";
        p.number = 180;
        p.price = "1.99";
        p.productIdentifier = "woc.two";
        p.icon = "InAppGem2";
        p.description = "Bag of gems";

        products.Add (p);

        p = new StoreKitProduct ();
        p.currencySymbol = "$";
        p.number = 400;
        p.price = "4.99";
        p.productIdentifier = "woc.five";
        p.icon = "InAppGem3";
        p.description = "Pouch of gems";

        products.Add (p);

        p = new StoreKitProduct ();
        p.currencySymbol = "$";
        p.number = 1000;
        p.price = "9.99";
        p.productIdentifier = "woc.ten";
        p.icon = "InAppGem4";
        p.description = "Bucket of gems";

        products.Add (p);

        p = new StoreKitProduct ();
        p.currencySymbol = "$";
        p.number = 2500;
        p.price = "19.99";
        p.productIdentifier = "woc.twenty";
        p.icon = "InAppGem5";
        p.description = "Barrel of gems";

        products.Add (p);

        // The serialized button shows the first pack. Clones for the other packs share its parent
        // and are spaced 266 units apart on x, so the fifth pack sits at x = 1064.
        firstItemSale.SetData (products [0]);
        firstItemSale.onButtonClick = OnChooseItem;
        for (int i=1; i<products.Count; i++) {
            ButtonSale item = Instantiate (firstItemSale).GetComponent<ButtonSale> ();
            item.transform.parent = firstItemSale.transform.parent;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3 (i * 266, 0, 0);

            item.SetData (products [i]);
            item.onButtonClick = OnChooseItem;
        }

        // Clicking the dimmed backdrop toggles the panel, which closes it while it is showing.
        background.GetComponent<GUIButton> ().onClick = ()=>{
            StoreKitManager.Show(null);
        };

        List<IAPItem> list = new List<IAPItem> ();
        for (int i=0; i<products.Count; i++) {
            list.Add (new IAPItem () {
                productID = products [i].productIdentifier,
                productType = UnityEngine.Purchasing.ProductType.Consumable,
                value = products [i].number
            });
        }
        // Appended after the gem packs, so the subscription is sold through Purchaser but gets no
        // sale button here.
        list.Add (new IAPItem () {
            productID = "woc.remove_ads.monthly",
            productType = UnityEngine.Purchasing.ProductType.Subscription,
            value = 1
        });

        // The item array must be set before InitializePurchasing, which starts purchasing with
        // these items.
        Purchaser.Instance.iapItems = list.ToArray ();
        Purchaser.Instance.InitializePurchasing ();
    }

    void OnChooseItem(GameObject obj) {
        Debug.Log ("you bought " + obj.name);
        // On iPhone and Android, the clicked object's name is sent as the product ID, so it must
        // match an IAPItem productID; on other platforms the purchase is completed locally with
        // the button's product data and no store call.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            Purchaser.Instance.BuyProduct (obj.name, OnSuccess);
        } else {
            StoreKitProduct p = obj.GetComponent<ButtonSale> ().GetData ();

            IAPItem item = new IAPItem ();
            item.productID = p.productIdentifier;
            item.value = p.number;

            OnSuccess (item);
        }
    }

    void OnSuccess(IAPItem item) {
        HeaderMenu.ShowNotification ("You bought gem package successfully");
        // The crystals are added to the player first, and then the menu is refreshed so the new
        // total shows.
        GameManager.Instance.player.crystals += item.value;
        MenuManager.Instance.UpdateUserInfo (GameManager.Instance.player);

        // Only a subscription whose ID contains "remove_ads" sets the ad-removal flag; gem packs
        // change crystals alone.
        if (item.productType == UnityEngine.Purchasing.ProductType.Subscription && item.productID.Contains ("remove_ads")) {
            UserData.adRemoved = true;
        }

    }

}
