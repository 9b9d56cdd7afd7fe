/*
 * Data shared across scenes: the loaded leaderboard and promo documents and the weapon pickup count.
 */
using System.Xml;

public class GlobalData {
	public static XmlNode xmlLeaderboardData;
	public static XmlNode xmlPromoData;
	public static int weaponVal;
}
