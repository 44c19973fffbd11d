public enum AdsType
{
    Banner,
    Native,
    AdmobInterstitial,
    AdmobRewardVideo,
    VungleInterstitial,
    VungleRewardVideo,
    OguryInterstitial,
}

/// <summary>
/// Default means the position AdsSettings names.
/// </summary>
public enum BannerAdPositionType
{
    Default,
    Top,
    Bottom,
}
