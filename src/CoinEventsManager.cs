/// <summary>
/// The events that earn coins and the purchases whose price rises with each use.
/// </summary>
public class CoinEventsManager
{
	public enum BonusEvents
	{
		FbLogin,
		FbShare,
		FbInvite,
		EveryplayShare,
		WatchVideoAd
	}

	public enum IncBuyEvents
	{
		Continue
	}

	public static int GetBonusCoins(BonusEvents bonusEvent)
	{
		switch(bonusEvent)
		{
		case BonusEvents.FbLogin:
			return 50;
		case BonusEvents.FbShare:
			return 20;
		case BonusEvents.FbInvite:
			return 10;
		case BonusEvents.EveryplayShare:
			return 30;
		default:
			return 15;
		}
	}

	/// <summary>
	/// The rising prices of a purchase: the first use costs the first entry, and so on.
	/// </summary>
	public static int[] GetIncBuyCoins(IncBuyEvents incBuyEvent)
	{
		return Constants.Coins.CONTINUE_UNIT;
	}
}
