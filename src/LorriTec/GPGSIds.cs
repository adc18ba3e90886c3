/*
 * Groups five string constants named for achievements; because they are const, each value is
 * copied into calling code at compile time, so callers need rebuilding after a change.
 */
namespace LorriTec
{
	public static class GPGSIds
	{
		public const string achievement_beta_tester_gratitude = "YOUR_ACHIEVEMENT_ID_BETA_TESTER_GRATITUDE";

		public const string achievement_junior_general = "YOUR_ACHIEVEMENT_ID_JUNIOR_GENERAL";

		public const string achievement_copa_del_mundo = "YOUR_ACHIEVEMENT_ID_COPA_DEL_MUNDO";

		public const string achievement_war_party = "YOUR_ACHIEVEMENT_ID_WAR_PARTY";

		public const string achievement_red_army = "YOUR_ACHIEVEMENT_ID_RED_ARMY";
	}
}
