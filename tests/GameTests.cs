/*
 * xUnit tests that drive the built scene as the host does: they send OnClick to objects found by
 * name and run Engine.Frame. They then check labels, singletons, AdNetwork's log and Store's
 * answers. The constructor resets the engine and the static state before each test, and
 * parallelization is off because that state is shared. Store.paid switches Store between declining
 * and accepting purchases.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using biscuit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in a fresh scene built by the host's code.
public class GameTests
{
    /// <summary>
    /// Reset destroys every object. Cached singletons still point at the old ones, but the engine's
    /// == treats a destroyed object as null, so Instance finds the new scene's copy.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        StoreKitManager.products.Clear();
        // These statics survive Reset and would otherwise carry over a purchase from an earlier
        // test.
        UserData.adRemoved = Store.paid = false;
        Scene.Build();
        Engine.Frame(0.02f);
    }

    static void Click(string name)
    {
        // Find skips inactive objects, so clicking a hidden widget throws NullReferenceException.
        // The frame afterwards runs Start for anything the click created.
        GameObject.Find(name).SendMessage("OnClick");
        Engine.Frame(0.02f);
    }

    static string Text(string label) => GameObject.Find(label).GetComponent<UILabel>().text;

    [Fact]
    public void TheShopFollowsTheDeviceOrientation()
    {
        Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
        Engine.Frame(0.02f);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void AnInterstitialShowsEvery120SecondsAndStaysUntilClosed()
    {
        // 119 seconds stays below the 120-second interval; the next 2 bring the total to 121, past
        // it.
        Engine.Frame(119);
        Assert.False(AdsManager.Instance.IsShowingAds());
        Engine.Frame(2);
        Assert.True(AdsManager.Instance.IsShowingAds());
        Click("Ad");
        Assert.False(AdsManager.Instance.IsShowingAds());
        // AdNetwork.Initialize clears the log, so only this test's events appear.
        Assert.Equal(["splash shown", "banner shown", "interstitial shown", "interstitial closed"], AdNetwork.log);
    }

    [Fact]
    public void AClosedRewardedVideoPaysItsReward()
    {
        Click("Video");
        // Closing the rewarded video pays rewardAmount, 25, so the label should go from zero to
        // "25".
        Click("Ad");
        Assert.Equal(AdNetwork.rewardAmount.ToString(), Text("Crystals"));
    }

    [Fact]
    public void TheShopOpensWithFiveItemsAndCloses()
    {
        Click("Shop");
        Assert.True(StoreKitManager.IsShowing);
        string[] ids = ["woc.one", "woc.two", "woc.five", "woc.ten", "woc.twenty"];
        // The items are expected 266 apart along x, starting at 0.
        Assert.Equal([0, 266, 532, 798, 1064], ids.Select(id => GameObject.Find(id).transform.localPosition.x));
        Click("Background");
        Assert.False(StoreKitManager.IsShowing);
        Assert.Null(GameObject.Find("Background"));
    }

    [Fact]
    public void OnlyAPaidPurchaseGivesGemsAndItsReceiptValidates()
    {
        string failed = null;
        bool validated = false;
        StoreKitManager.purchaseFailed += error => failed = error;
        StoreKitManager.receiptValidationSuccessful += () => validated = true;
        Click("Shop");
        // With Store.paid false the purchase is declined, so the test expects no crystals, a
        // failure message and a hidden server message.
        Click("woc.two");
        Assert.Equal(0, GameManager.Instance.player.crystals);
        Assert.NotNull(failed);
        Assert.Null(GameObject.Find("ServerMessage"));

        Store.paid = true;
        // Once paid, the receipt Store issued passes Store.Validate, which accepts only receipts
        // it made.
        Click("woc.five");
        Assert.Equal(400, GameManager.Instance.player.crystals);
        Assert.Equal("You bought gem package successfully", Text("Notification"));
        Assert.True(validated);
    }

    [Fact]
    public void TheStoresMessagesAreParsed()
    {
        string purchased = null, invalid = null, failed = null;
        StoreKitProduct[] list = null;
        StoreKitManager.purchaseSuccessful += (id, receipt, quantity) => purchased = id + receipt + quantity;
        StoreKitManager.receiptValidationFailed += error => invalid = error;
        StoreKitManager.purchaseFailed += error => failed = error;
        StoreKitManager.productListReceived += products => list = [.. products];
        // Store never issued R1, so the parsed purchase should be followed by a failed validation.
        StoreKitManager.instance.SendMessage("productPurchased", "woc.one|||R1|||1");
        Assert.Equal("woc.oneR11", purchased);
        Assert.NotNull(invalid);
        // A message without the quantity field should count as a failed purchase.
        StoreKitManager.instance.SendMessage("productPurchased", "woc.one|||R1");
        Assert.NotNull(failed);
        // Two products, each given as the four fields that productFromString reads.
        StoreKitManager.instance.SendMessage("productsReceived", "a|||Pile|||0.99|||$||||b|||Bag|||1.99|||€");
        Assert.Equal(["aPile0.99$", "bBag1.99€"], list.Select(p => p.productIdentifier + p.description + p.price + p.currencySymbol));
    }

    [Fact]
    public void OnlyAPaidSubscriptionRemovesSplashBannerAndInterstitial()
    {
        Click("RemoveAds");
        Click("SubMonthly");
        // A declined subscription leaves ads on and should close the popup.
        Assert.False(UserData.adRemoved);
        Assert.Null(GameObject.Find("PopupSubscription"));

        Store.paid = true;
        Click("RemoveAds");
        Click("SubMonthly");
        Assert.True(UserData.adRemoved);
        AdsManager.Instance.ShowSplash();
        AdsManager.Instance.ShowBanner();
        // 121 seconds passes the interstitial interval; with ads removed, only Start's splash and
        // banner stay in the log.
        Engine.Frame(121);
        Assert.Equal(["splash shown", "banner shown"], AdNetwork.log);
    }

    [Fact]
    public void SubmitShowsTheServersAnswerOrTheConnectionError()
    {
        // Port 0 lets the system pick a free port; stopping the listener leaves nothing there, so
        // the first Submit is refused.
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpHandle.server = $"http://127.0.0.1:{port}/";
        GameObject.Find("Email").GetComponent<UIInput>().value = "player@example.org";
        Click("Submit");
        Assert.Contains("refused", Text("Message"));
        Click("OK");
        // OK deactivates the box, and Find skips inactive objects.
        Assert.Null(GameObject.Find("MessageBox"));

        HttpListener server = GameServer.Start(port);
        Click("Submit");
        // The password is still empty, so GameServer answers "Password is required".
        Assert.Equal("Password is required", Text("Message"));
        GameObject.Find("Password").GetComponent<UIInput>().value = "secret";
        Click("Submit");
        // The server's "ok" should show up as this text.
        Assert.Equal("Your accout has been updated", Text("Message"));
        server.Stop();
    }
}
