/*
 * Declares the AudienceNetwork callback delegates and the AdSize choice: ad view, interstitial,
 * rewarded video and native ads each get a success and an error callback, public ones without an
 * id and internal ones with an int uniqueId first, plus a native validation callback taking a
 * bool.
 */
namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();

    public delegate void FBAdViewBridgeErrorCallback(string error);

    public delegate void FBInterstitialAdBridgeCallback();

    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public delegate void FBRewardedVideoAdBridgeCallback();

    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    public delegate void FBNativeAdBridgeCallback();

    public delegate void FBNativeAdBridgeErrorCallback(string error);

    public delegate void FBNativeAdHandlerValidationCallback(bool success);

    /// <summary>
    /// Each internal form matches its public counterpart except for the leading uniqueId, so the
    /// error forms still carry the same error string second.
    /// </summary>
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

    /// <summary>
    /// Members have no explicit values: BANNER_HEIGHT_50 is 0, BANNER_HEIGHT_90 is 1,
    /// RECTANGLE_HEIGHT_250 is 2.
    /// </summary>
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250
    };
}
