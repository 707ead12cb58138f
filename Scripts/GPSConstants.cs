/// <summary>
/// Holds one compile-time string identifier for a leaderboard, referenced by constant name.
/// </summary>
public static class GPSConstants {
	public const string leaderboard_hungry_leaderboard = "LEADERBOARD_ID_HUNGRY";
}
