using System.Collections;
using Newtonsoft.Json.Linq;

/// <summary>
/// None is 0, so an unset ServiceType field reads as None.
/// </summary>
public enum ServiceType
{
    None = 0,
    Facebook = 1,
    Google = 2,
    GameCenter = 3,
}

/// <summary>
/// Internal by default, so only this assembly can implement or call it.
/// </summary>
interface IAuthBase
{
    // [Public] Check if user is Authorized
    bool IsAuth();
    // [Public] Get user ID
    string GetId();
    // [Internal] Get Friends info
    IEnumerator ProcessGetSocialInfo(SocialInfo info);
    // [Internal] Authentication with login result
    IEnumerator ProcessAuth(AuthResult authResult);
    // [Public] Logout
    void LogoutAuth();
}

/// <summary>
/// Also internal, so only this assembly can implement or call it.
/// </summary>
interface IPlatformService
{
    // [Public] Initialize platform service
    void Init();
    // [Public] Can use platform service?
    bool IsAvailable();
    // [Public] Call when app focus state changed
    void OnApplicationPause(bool pauseStatus);
    // [Public] Get use platform category
    ServiceType GetServiceType();
}
