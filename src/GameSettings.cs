/*
 * Game data read from GameSettings.json: achievement, leaderboard and in-app product templates,
 * plus store keys. Init, called by G.LoadSettings, indexes each array by its Key into a dictionary
 * that is left out of JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameSettings
{
    public AchievementTemplate[] Achievements;

    [JsonIgnore]
    public Dictionary<string, AchievementTemplate> AchievementTable;
    
    public LeaderboardTemplate[] Leaderboards;
    [JsonIgnore]
    public Dictionary<string, LeaderboardTemplate> LeaderboardTable;


    public string OAuthKey;
    public string Base64EncodedPublicKey;
    public InAppProductTemplate[] InAppProducts;
    [JsonIgnore]
    public Dictionary<string, InAppProductTemplate> InAppProductTable;


    public void Init()
    {
        // Dictionary.Add throws on a duplicate Key, and foreach throws on a missing array, so all
        // three arrays must be present and their keys unique.
        AchievementTable = new Dictionary<string, AchievementTemplate>();
        foreach (var a in Achievements)
        {
            AchievementTable.Add(a.Key, a);
        }

        InAppProductTable = new Dictionary<string, InAppProductTemplate>();
        foreach (var p in InAppProducts)
        {
            InAppProductTable.Add(p.Key, p);
        }

        LeaderboardTable = new Dictionary<string, LeaderboardTemplate>();
        foreach (var l in Leaderboards)
        {
            LeaderboardTable.Add(l.Key, l);
        }
    }
}
