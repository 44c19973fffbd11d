/// <summary>
/// Named only by IAuthBase.
/// </summary>
public class SocialInfo
{
}

public class AuthResult
{
}
