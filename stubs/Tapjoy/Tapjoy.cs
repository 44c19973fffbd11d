// Stand-in for the Tapjoy SDK: connect with an SDK key (an empty one fails) and the offerwall
// currency the user has earned, which the host sets. Callbacks fire at once; it prints what it does.
using System;

public static class Tapjoy
{
    /// <summary>
    /// The currency the user has earned in the offerwall and not yet spent.
    /// </summary>
    public static int Balance;

    public static void Connect(string sdkKey, Action<bool> connected)
    {
        Console.WriteLine("Tapjoy: connect " + (string.IsNullOrEmpty(sdkKey) ? "failed, the SDK key is empty" : "done"));
        connected(!string.IsNullOrEmpty(sdkKey));
    }

    public static void GetCurrencyBalance(Action<int> balance)
    {
        balance(Balance);
    }

    public static void SpendCurrency(int amount, Action<int> balance)
    {
        Balance -= amount;
        Console.WriteLine("Tapjoy: spent " + amount + ", " + Balance + " left");
        balance(Balance);
    }
}
