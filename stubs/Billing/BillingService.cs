// Stand-in for the Google Play billing service: product details come from the small catalog in
// catalog.json, and a purchase is not paid (the user cancels) unless a test's own call says the next
// one is. Callbacks fire at once; it prints what it does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

public static class BillingService
{
    private static readonly HashSet<string> Owned = new HashSet<string>();
    private static bool _nextPurchasePaid;

    /// <summary>
    /// For tests only: the user pays for the next purchase.
    /// </summary>
    public static void PayNextPurchase()
    {
        _nextPurchasePaid = true;
    }

    public static void Connect(string publicKey, Action<bool> connected)
    {
        var isConnected = !string.IsNullOrEmpty(publicKey);
        Console.WriteLine("Billing: " + (isConnected ? "connected" : "connect failed, the public key is empty"));
        connected(isConnected);
    }

    /// <summary>
    /// Answers the localized price of each id the catalog holds.
    /// </summary>
    public static void QueryProducts(IEnumerable<string> productIds, Action<Dictionary<string, string>> prices)
    {
        using (var reader = new StreamReader(typeof(BillingService).Assembly.GetManifestResourceStream("BillingCatalog")))
        {
            var catalog = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            prices(productIds.Where(catalog.ContainsKey).ToDictionary(id => id, id => catalog[id]));
        }
    }

    public static void Purchase(string productId, Action<bool> paid)
    {
        var isPaid = _nextPurchasePaid;
        _nextPurchasePaid = false;
        if (isPaid)
            Owned.Add(productId);
        Console.WriteLine("Billing: " + productId + (isPaid ? " bought" : " cancelled"));
        paid(isPaid);
    }

    public static void Consume(string productId)
    {
        Owned.Remove(productId);
    }

    public static string[] GetOwnedProducts()
    {
        return Owned.ToArray();
    }
}
