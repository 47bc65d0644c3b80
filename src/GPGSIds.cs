/// <summary>
/// Static class of 21 string constants: twenty prefixed achievement_ and one,
/// leaderboard_top_players, prefixed leaderboard_, so the prefix tells the two kinds of ID apart.
/// Nothing here runs or changes at run time, and callers only read these names. Because each is a
/// const, the C# compiler copies its value into every place that uses it, so an edited value
/// reaches other assemblies only after they are rebuilt. The constants are not sorted, so look one
/// up by name rather than by position.
/// </summary>
public static class GPGSIds
{
	public const string achievement_master_of_disaster = "YOUR_ACHIEVEMENT_ID_MASTER_OF_DISASTER";
	public const string achievement_juice_maniac = "YOUR_ACHIEVEMENT_ID_JUICE_MANIAC";
	public const string achievement_score_legend = "YOUR_ACHIEVEMENT_ID_SCORE_LEGEND";
	public const string achievement_early_bird = "YOUR_ACHIEVEMENT_ID_EARLY_BIRD";
	public const string achievement_smart_matcher = "YOUR_ACHIEVEMENT_ID_SMART_MATCHER";
	public const string achievement_star_newbie = "YOUR_ACHIEVEMENT_ID_STAR_NEWBIE";
	public const string leaderboard_top_players = "YOUR_LEADERBOARD_ID_TOP_PLAYERS";
	public const string achievement_late_runner = "YOUR_ACHIEVEMENT_ID_LATE_RUNNER";
	public const string achievement_star_champion = "YOUR_ACHIEVEMENT_ID_STAR_CHAMPION";
	public const string achievement_boost_roller = "YOUR_ACHIEVEMENT_ID_BOOST_ROLLER";
	public const string achievement_easy_runner = "YOUR_ACHIEVEMENT_ID_EASY_RUNNER";
	public const string achievement_top_ranker = "YOUR_ACHIEVEMENT_ID_TOP_RANKER";
	public const string achievement_combo_idol = "YOUR_ACHIEVEMENT_ID_COMBO_IDOL";
	public const string achievement_star_hunter = "YOUR_ACHIEVEMENT_ID_STAR_HUNTER";
	public const string achievement_ice_smasher = "YOUR_ACHIEVEMENT_ID_ICE_SMASHER";
	public const string achievement_fruit_squeezer = "YOUR_ACHIEVEMENT_ID_FRUIT_SQUEEZER";
	public const string achievement_match_hero = "YOUR_ACHIEVEMENT_ID_MATCH_HERO";
	public const string achievement_ruby_master = "YOUR_ACHIEVEMENT_ID_RUBY_MASTER";
	public const string achievement_rock_star = "YOUR_ACHIEVEMENT_ID_ROCK_STAR";
	public const string achievement_ghost_buster = "YOUR_ACHIEVEMENT_ID_GHOST_BUSTER";
	public const string achievement_ice_crasher = "YOUR_ACHIEVEMENT_ID_ICE_CRASHER";
}
