/*
 * Wraps the billing service for in-app purchases. Init connects once with the GameSettings public
 * key and, only if that succeeds, queries prices for every InAppProductTable key. Purchases stay
 * disabled until both the connection and the price query have answered. BuyItem reports its
 * outcome through PaymentResult, and Restore replays the owned product ids. CheckPurchased reads
 * the service's owned list on each call, while GetLocalizedPrice reads the cached prices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PaymentResult
{
    public string ProductKey;
    public PaymentState State;
}

public class RestoreProductParam
{
    public string ProductKey;
}

public class StoreRestoreResult
{
    public string[] ProductKeys;
}

/// <summary>
/// In-app purchases through the billing service; each GameSettings.InAppProducts key is the store's
/// product id.
/// </summary>
public class StoreManager : MonoBehaviour, IStoreManager
{
    private bool _isInitialized;
    /// <summary>
    /// Set by the Connect callback; it is false both before that callback answers and after a
    /// failed connect.
    /// </summary>
    private bool _isConnected;
    /// <summary>
    /// Null until QueryProducts answers. Products the store did not return are absent, so a loaded
    /// map can be partial.
    /// </summary>
    private Dictionary<string, string> _localizedPrices;

    public bool IsInitialized()
    {
        return _isInitialized;
    }

    public bool IsLoaded()
    {
        return _localizedPrices != null;
    }

    public bool IsPurchaseEnabled()
    {
        return _isConnected && IsLoaded();
    }

    public void Init()
    {
        if (_isInitialized)
        {
            return;
        }

        // Set before connecting, so a second Init while the connect is pending does nothing; a
        // failed connect is never retried.
        _isInitialized = true;
        BillingService.Connect(G.GameSettings.Base64EncodedPublicKey, isConnected =>
        {
            _isConnected = isConnected;
            if (isConnected)
            {
                BillingService.QueryProducts(G.GameSettings.InAppProductTable.Keys, prices => _localizedPrices = prices);
            }
        });
    }

    /// <summary>
    /// A paid Consumable is consumed at once; a NonConsumable or Subscription stays owned.
    /// </summary>
    public void BuyItem(string productKey, Action<PaymentResult> resultAction = null)
    {
        InAppProductTemplate product;
        // A disabled store and an unknown key both answer Cancelled at once, so callers always get
        // one PaymentResult. product is also read in the callback below to decide whether to
        // consume.
        if (IsPurchaseEnabled() == false || G.GameSettings.InAppProductTable.TryGetValue(productKey, out product) == false)
        {
            AnswerPayment(resultAction, productKey, PaymentState.Cancelled);
            return;
        }

        BillingService.Purchase(productKey, isPaid =>
        {
            // A paid consumable is consumed before its result is reported, so it can be bought
            // again.
            if (isPaid && product.BuyType == ProductBuyType.Consumable)
            {
                BillingService.Consume(productKey);
            }
            AnswerPayment(resultAction, productKey, isPaid ? PaymentState.Purchased : PaymentState.Cancelled);
        });
    }

    private void AnswerPayment(Action<PaymentResult> resultAction, string productKey, PaymentState state)
    {
        // A null resultAction means the outcome is not reported to anyone.
        if (resultAction != null)
            resultAction(new PaymentResult() { ProductKey = productKey, State = state });
    }

    public void Restore(Action<StoreRestoreResult> resultAction = null, Action<RestoreProductParam> restoreAction = null)
    {
        // Owned products come from the service on each call; Restore keeps no cache and checks
        // neither Init nor IsPurchaseEnabled.
        var ownedProducts = BillingService.GetOwnedProducts();
        if (restoreAction != null)
        {
            foreach (var productKey in ownedProducts)
            {
                restoreAction(new RestoreProductParam() { ProductKey = productKey });
            }
        }
        // resultAction gets the same array after every restoreAction has run; the array is empty
        // when nothing is owned.
        if (resultAction != null)
            resultAction(new StoreRestoreResult() { ProductKeys = ownedProducts });
    }

    public bool CheckPurchased(string productKey)
    {
        return BillingService.GetOwnedProducts().Contains(productKey);
    }

    public string GetLocalizedPrice(string productKey)
    {
        string price;
        // Returns an empty string rather than null for an unknown key, and for every key before
        // the prices have loaded.
        if (_localizedPrices != null && _localizedPrices.TryGetValue(productKey, out price))
            return price;
        return string.Empty;
    }
}
