/// <summary>
/// AdsManager only creates it.
/// </summary>
public class CustomOguryAd
{
}
