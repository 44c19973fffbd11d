/*
 * Static service locator that builds the whole runtime on first use. The static constructor calls
 * Init, which loads the three JSON settings files, creates the event system and spawns one
 * persistent GameObject per manager. It then initializes ads, the store and, for every publisher
 * except Linevungle, Tapjoy. Test builds also install the debug console and, on devices, a CUDLR
 * server. Any exception during Init is shown in a native dialog, and the remaining steps are
 * skipped.
 */
using UnityEngine;
using System;
using System.IO;
using Newtonsoft.Json;
using VoxelBusters.NativePlugins;



public static class G
{
    private static JsonSerializer _jsonSerializer;
    private static ScriptEventSystem _eventSystem;
    private static ApplicationObject _applicationObject;
    private static ResourceManager _resourceManager;
    private static StoreManager _storeManager;
    private static PlatformManager _platformManager;
    private static AdsManager _adsManager;
    private static TapjoyManager _tapjoyManager;
    private static AndroidNativeObject _androidNativeObject;
    private static BuildSettings _buildSettings;
    private static AdsSettings _adsSettings;
    private static GameSettings _gameSettings;
    /// <summary>
    /// Runs Init on the first access to any member of G.
    /// </summary>
    static G()
    {
        Init();
    }

    public static bool IsInitialized { get; private set; }

    public static void Init()
    {
        if (IsInitialized == true)
            return;

        // Set before any work, so that code run during Init that touches G, such as a manager's
        // Awake or OnEnable, does not start Init again; it stays true even if Init fails.
        IsInitialized = true;

        if (Application.isEditor == false)
            Application.targetFrameRate = 50;

        try
        {
            GPresto.Protector.Common.GPiOS.GPiOS_init();
            JsonConvert.DefaultSettings = () => JsonHelper.JsonSerializerSettings;
            // The serializer and the default settings must exist before LoadSettings, which
            // deserializes through JsonConvert.
            _jsonSerializer = JsonSerializer.Create(JsonHelper.JsonSerializerSettings);
            // Created before the managers because AddComponent runs their OnEnable immediately,
            // and AdsManager registers its listeners there.
            _eventSystem = new ScriptEventSystem();
            LoadSettings();

            var applicationObject = new GameObject("_ApplicationObject");
            _applicationObject = applicationObject.AddComponent<ApplicationObject>();
            GameObject.DontDestroyOnLoad(applicationObject);

            var resourceManager = new GameObject("_ResourceManger");
            _resourceManager = resourceManager.AddComponent<ResourceManager>();
            GameObject.DontDestroyOnLoad(resourceManager);

            var paymentManager = new GameObject("_PaymentManager");
            _storeManager = paymentManager.AddComponent<StoreManager>();
            GameObject.DontDestroyOnLoad(paymentManager);

            var platformConnectorManager = new GameObject("_PlatformManager");
            _platformManager = platformConnectorManager.AddComponent<PlatformManager>();
            GameObject.DontDestroyOnLoad(platformConnectorManager);

            var adsManager = new GameObject("_AdManager");
            _adsManager = adsManager.AddComponent<AdsManager>();
            GameObject.DontDestroyOnLoad(adsManager);

            var tapjoyManager = new GameObject("_TapjoyManager");
            _tapjoyManager = tapjoyManager.AddComponent<TapjoyManager>();
            GameObject.DontDestroyOnLoad(tapjoyManager);

            var androidNativeObject = new GameObject("_AndroidNativeObject");
            _androidNativeObject = androidNativeObject.AddComponent<AndroidNativeObject>();
            GameObject.DontDestroyOnLoad(androidNativeObject);

            // Ads.Init reads G.BuildSettings, loaded above, and its coroutine passes G.Ads, which
            // has already been assigned at this point.
            Ads.Init();
            Store.Init();
            if(BuildSettings.PublisherType != PublisherType.Linevungle)
                TapjoyManager.Init();

            if (BuildSettings.Build == BuildType.Test)
            {
                if (Application.isEditor == false)
                {
                    AttachCudlrServer();
                }
                Settings.Installer.Install();
                Settings.Installer.Instance.EnableGesture = true;
                // The debug console opens with a gesture or the backquote key.
                Settings.Installer.Instance.KeyboardShortcutForShow = KeyCode.BackQuote;
            }
        }
        catch (Exception e)
        {
            ShowNativeDialog("G.Init Error!", e.ToString());
        }
    }

    #region Properties
    public static JsonSerializer JsonSerializer { get { return _jsonSerializer; } }

    public static ScriptEventSystem EventSystem { get { return _eventSystem; } }

    public static ApplicationObject App { get { return _applicationObject; } }

    public static ResourceManager ResourceManager{ get { return _resourceManager; } }

    public static StoreManager Store { get { return _storeManager; } }

    public static PlatformManager Platform { get { return _platformManager; } }

    public static AdsManager Ads { get { return _adsManager; } }

    public static TapjoyManager TapjoyManager { get { return _tapjoyManager; } }

    public static AndroidNativeObject AndroidNativeObject { get { return _androidNativeObject; } }

    public static BuildSettings BuildSettings { get { return _buildSettings; } }

    public static AdsSettings AdsSettings { get { return _adsSettings; } }

    public static GameSettings GameSettings { get { return _gameSettings; } }
    #endregion

    public static void LoadSettings()
    {
        // Each file is read from a Resources TextAsset; GameSettings.Init then builds its lookup
        // tables from the loaded arrays.
        LoadSetting(ref _buildSettings, "ClientSettings/BuildSettings.json");
        LoadSetting(ref _adsSettings, "ClientSettings/AdsSettings.json");
        LoadSetting(ref _gameSettings, "ClientSettings/GameSettings.json");
        GameSettings.Init();
    }

    private static void LoadSetting<T>(ref T setting, string path)
    {
        var settingJsonFile = Resources.Load<TextAsset>(path);
        // Only in the editor does a missing file fall back to its .default.json copy, such as
        // ClientSettings/AdsSettings.default.json; on a device a missing file fails at
        // settingJsonFile.text.
        if (Application.isEditor == true && settingJsonFile == null)
            settingJsonFile = Resources.Load<TextAsset>(path.Replace(".json", ".default.json"));
        setting = JsonConvert.DeserializeObject<T>(settingJsonFile.text);
    }

    private static void AttachCudlrServer()
    {
        // The CUDLR_Server prefab is instantiated, renamed and kept across scene loads.
        var prefab = ResourceManager.LoadPrefab("Prefabs/CUDLR_Server");
        prefab = (GameObject)GameObject.Instantiate(prefab);
        prefab.name = "_CudlrServer";
        GameObject.DontDestroyOnLoad(prefab);
    }

    public static void ShowNativeDialog(string title, string message)
    {
        // The dialog has a single ok button, and its callback does nothing.
        NPBinding.UI.ShowAlertDialogWithSingleButton(title, message, "ok", delegate(string pressed)
        {
            
        });
    }
}
