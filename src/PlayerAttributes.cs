/// <summary>
/// Exposes fixed preference key strings for player name, coin and owned characters through
/// getter-only properties over private static fields.
/// </summary>
public class PlayerAttributes
{
	public static class Keys
	{
		static string name = "PlayerName";
		public static string Name
		{
			get { return name; }
		}

		static string coin = "PlayerCoin";
		public static string Coin
		{
			get { return coin; }
		}

		static string owningCharacters = "PlayerOwningChars";
		public static string OwningCharacters
		{
			get { return owningCharacters; }
		}
	}
}
