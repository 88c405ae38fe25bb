// Stand-in for iOS Native's Game Center types (GK_*, SA.Common.Models.Result), named only by the
// unused iOS handlers of GPGSManager: types and members, nothing sends them.
namespace SA.Common.Models
{
    public class Result
    {
        public bool IsSucceeded { get; protected set; }
    }
}

public enum GK_TimeSpan
{
    ALL_TIME
}

public enum GK_CollectionType
{
    GLOBAL
}

public class GK_Score
{
}

public class GK_AchievementTemplate
{
}

public class GK_Leaderboard
{
    // Game Center gives no score when the player has none; no score ever reaches this stand-in.
    public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection)
    {
        return null;
    }
}

public class GK_AchievementProgressResult : SA.Common.Models.Result
{
    public GK_AchievementTemplate Achievement { get; private set; }
}

public class GK_LeaderboardResult : SA.Common.Models.Result
{
    public GK_Leaderboard Leaderboard { get; private set; }
}
