// Stand-in for the Audience Network SDK's native ad: it loads from any placement id but an empty
// one and reports at once through the bridge callbacks.
using System;

namespace AudienceNetwork
{
    public class NativeAd
    {
        private readonly string _placementId;

        public NativeAd(string placementId)
        {
            _placementId = placementId;
        }

        public FBNativeAdBridgeCallback NativeAdDidLoad;
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError;

        public void LoadAd()
        {
            if (string.IsNullOrEmpty(_placementId))
            {
                Console.WriteLine("AudienceNetwork: no native ad, the placement id is empty");
                NativeAdDidFailWithError("the placement id is empty");
            }
            else
            {
                Console.WriteLine("AudienceNetwork: native ad loaded for " + _placementId);
                NativeAdDidLoad();
            }
        }
    }
}
