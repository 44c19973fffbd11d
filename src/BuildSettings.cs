/*
 * Build and server configuration deserialized from BuildSettings.json by G.LoadSettings; its
 * PublisherType selects the ad and Tapjoy setup in AdsManager and G. Members marked JsonIgnore are
 * computed rather than read from the file.
 */
using Newtonsoft.Json;
using UnityEngine;

public class BuildSettings
{
    public PublisherType PublisherType;
    public LocalizeAppName DefaultLocalizedAppName;
    public LocalizeAppName[] LocalizedAppNames;
    public string CompanyName;
    public string ProductName;
    public string AndroidBundleId;
    public string IosBundleId;
    public string KeyStoreName;
    public string KeyStorePass;
    public string KeyAliasName;
    public string KeyAliasPass;
    public string AndroidAppVersion;
    public int AndroidBundleVersionCode;
    public string IosAppVersion;
    public string IosBuildNumber;
    public string AppleId;
    public string FacebookAppId;

    public int ApkVersion_GOOGLE;
    public int ApkVersion_APPLE;
    public string PatchUrl_GOOGLE;
    public string PatchUrl_APPLE;
    public string ServerUrl_TEST;
    public string ServerUrl_LIVE;
    public int ServerPort;
    public int ServerChunk;

    [JsonIgnore]
    public string UrlEncodedProductName
    {
        get { return WWW.EscapeURL(this.ProductName); }
    }

    [JsonIgnore]
    public static BuildType Build
    {
        get
        {
            // Any debug build counts as Test, which turns on the error dialogs in
            // ApplicationObject and the debug tools in G.
            return Debug.isDebugBuild ? BuildType.Test : BuildType.Live;
        }
    }
}
