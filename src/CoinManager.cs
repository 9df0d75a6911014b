using UnityEngine;

/// <summary>
/// The player's coin balance, kept in PlayerPrefs. Single instance kept across scene loads.
/// </summary>
public class CoinManager : MonoBehaviour
{
	public static CoinManager instance;

	private const string COINS_KEY = "COINS";

	void Awake()
	{
		if(instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
	}

	public int GetCoins()
	{
		return PlayerPrefs.GetInt(COINS_KEY, 0);
	}

	public void AddBonusEvent(CoinEventsManager.BonusEvents bonusEvent)
	{
		PlayerPrefs.SetInt(COINS_KEY, GetCoins() + CoinEventsManager.GetBonusCoins(bonusEvent));
	}

	public int GetIncEventCoinValue(CoinEventsManager.IncBuyEvents incBuyEvent, int index)
	{
		return CoinEventsManager.GetIncBuyCoins(incBuyEvent)[index];
	}

	/// <summary>
	/// Pays the index-th price of the purchase when the balance covers it; otherwise the balance
	/// stays and false is returned.
	/// </summary>
	public bool SubtractIncBuyEvent(CoinEventsManager.IncBuyEvents incBuyEvent, int index)
	{
		int price = GetIncEventCoinValue(incBuyEvent, index);
		if(GetCoins() < price)
		{
			return false;
		}
		PlayerPrefs.SetInt(COINS_KEY, GetCoins() - price);
		return true;
	}
}
