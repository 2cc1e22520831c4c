/// <summary>
/// Exposes one compile-time string constant naming a leaderboard, read statically without creating
/// an instance.
/// </summary>
public static class GPGSIds {
public const string leaderboard_score = "YOUR_LEADERBOARD_ID";
}
