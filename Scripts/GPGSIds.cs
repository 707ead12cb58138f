/// <summary>
/// Holds compile-time string identifiers, five for achievements and one for a leaderboard, letting
/// code refer to them by constant name; the class has no state or methods.
/// </summary>
public static class GPGSIds {
    public const string achievement_hidden_achievement_4 = "ACHIEVEMENT_ID_4";
    public const string achievement_hidden_achievement_5 = "ACHIEVEMENT_ID_5";
    public const string leaderboard_falldown_liderboard = "LEADERBOARD_ID_FALLDOWN";
    public const string achievement_hidden_achievement_1 = "ACHIEVEMENT_ID_1";
    public const string achievement_hidden_achievement_2 = "ACHIEVEMENT_ID_2";
    public const string achievement_hidden_achievement_3 = "ACHIEVEMENT_ID_3";
}
