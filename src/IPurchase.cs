/*
 * Declares payment states, product kinds and the IStoreManager contract for initializing a store,
 * buying or restoring items, and querying ownership and localized prices by product key.
 */
using System;
using UnityEngine;

public enum PaymentState
{
    Purchased = 0,
    Cancelled = 1,
    Refunded = 2,
}

public enum ProductBuyType
{
    Consumable = 0,
    NonConsumable = 1,
    Subscription = 2,
}

interface IStoreManager
{
    // Status
    bool IsInitialized();
    bool IsLoaded();
    bool IsPurchaseEnabled();

    // Manipulate
    void Init();
    /// <summary>
    /// resultAction defaults to null, so callers may buy without asking for a PaymentResult.
    /// </summary>
    void BuyItem(string productKey, Action<PaymentResult> resultAction = null);
    void Restore(Action<StoreRestoreResult> resultAction = null, Action<RestoreProductParam> restoreAction = null);

    // Search product
    bool CheckPurchased(string productKey);
    string GetLocalizedPrice(string productKey);
}
