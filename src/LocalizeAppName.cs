/// <summary>
/// Per-platform localization keys paired with an app name, as listed in BuildSettings.
/// </summary>
public class LocalizeAppName
{
    public string AndroidKey;
    public string IosKey;
    public string AppName;
}
