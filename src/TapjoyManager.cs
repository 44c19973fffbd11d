using UnityEngine;

/// <summary>
/// Offerwall currency: once connected, whatever the user has earned is spent whole and reported as
/// OnSpendTapjoyCurrency, which AdsManager logs to the server.
/// </summary>
public class TapjoyManager : MonoBehaviour
{
    private bool _isInitialized;

    public void Init()
    {
        if (_isInitialized)
        {
            return;
        }

        _isInitialized = true;
        Tapjoy.Connect(G.AdsSettings.AndroidTapjoySdkKey, isConnected =>
        {
            if (isConnected == false)
            {
                Debug.Log("Tapjoy connect failed");
                return;
            }

            Tapjoy.GetCurrencyBalance(balance =>
            {
                if (balance <= 0)
                    return;

                Tapjoy.SpendCurrency(balance, left =>
                {
                    G.EventSystem.Trigger(new OnSpendTapjoyCurrency()
                    {
                        PlacementName = G.AdsSettings.AndroidTapjoyPlacementName,
                        Balance = balance,
                    });
                });
            });
        });
    }
}
