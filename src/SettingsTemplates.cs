/// <summary>
/// Rows of the GameSettings tables; Key is unique within each table.
/// </summary>
public class AchievementTemplate
{
    public string Key;
}

public class LeaderboardTemplate
{
    public string Key;
}

/// <summary>
/// Key is also the store's product id.
/// </summary>
public class InAppProductTemplate
{
    public string Key;
    public ProductBuyType BuyType;
}
