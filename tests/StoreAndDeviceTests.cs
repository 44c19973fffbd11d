/*
 * Tests the store, install referrer and device helpers on the shared game, where each test sets
 * BillingService or AndroidJavaObject to decide what purchases and the phone report.
 */
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class StoreAndDeviceTests
{
    public StoreAndDeviceTests()
    {
        Host.Start();
    }

    private static PaymentState Buy(string productKey)
    {
        // BuyItem must call back before it returns; if it doesn't, result stays null and the next
        // line throws.
        PaymentResult result = null;
        G.Store.BuyItem(productKey, r => result = r);
        Assert.Equal(productKey, result.ProductKey);
        return result.State;
    }

    [Fact]
    public void StoreLoadsCatalogPricesAndAnUnpaidPurchaseIsCancelled()
    {
        Assert.True(G.Store.IsLoaded());
        Assert.True(G.Store.IsPurchaseEnabled());
        Assert.Equal("$2.99", G.Store.GetLocalizedPrice("remove_ads"));
        // Without PayNextPurchase first, a purchase ends Cancelled and leaves the item unowned.
        Assert.Equal(PaymentState.Cancelled, Buy("remove_ads"));
        Assert.False(G.Store.CheckPurchased("remove_ads"));
    }

    [Fact]
    public void PaidPurchasesAreOwnedRestoredOrConsumedAndUnknownKeysCancelled()
    {
        BillingService.PayNextPurchase();
        // vip_monthly stays owned after purchase and is the only key that restore reports.
        Assert.Equal(PaymentState.Purchased, Buy("vip_monthly"));
        Assert.True(G.Store.CheckPurchased("vip_monthly"));
        string restored = null;
        StoreRestoreResult restoreResult = null;
        G.Store.Restore(r => restoreResult = r, p => restored = p.ProductKey);
        Assert.Equal("vip_monthly", restored);
        Assert.Equal(new[] { "vip_monthly" }, restoreResult.ProductKeys);

        BillingService.PayNextPurchase();
        Assert.Equal(PaymentState.Purchased, Buy("gem_100"));
        // gem_100 is bought but not kept as owned, so it is consumed.
        Assert.False(G.Store.CheckPurchased("gem_100"));

        // An unknown key is cancelled and has an empty price.
        Assert.Equal(PaymentState.Cancelled, Buy("no_such_product"));
        Assert.Equal(string.Empty, G.Store.GetLocalizedPrice("no_such_product"));
    }

    [Fact]
    public void InstallReferrerIsRequestedThroughTheMainThreadQueue()
    {
        AndroidJavaObject.InstallReferrer = "utm_source=test";
        string referrer = null;
        G.App.StartCoroutine(G.AndroidNativeObject.ProcessRequestInstallReferrerString(r => referrer = r));
        // The answer goes through the main thread queue, so nothing arrives before frames run.
        Assert.Null(referrer);
        Host.Frames(2);
        Assert.Equal("utm_source=test", referrer);
    }

    [Fact]
    public void DeviceFindsAndLaunchesInstalledAppsAndSharesText()
    {
        AndroidJavaObject.InstalledPackages.Add("com.example.installed");
        Assert.True(Device.CheckAppInstalled("com.example.installed"));
        Assert.False(Device.CheckAppInstalled("com.example.missing"));
        Assert.True(Device.LaunchApp("com.example.installed"));
        Assert.False(Device.LaunchApp("com.example.missing"));

        Device.ShareText("High score", "I reached stage 12");
        // The title and text are shared as one string joined by CRLF.
        Assert.Equal("High score\r\nI reached stage 12", NPBinding.Sharing.SharedTexts.Last());
    }
}
