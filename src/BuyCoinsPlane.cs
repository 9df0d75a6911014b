using UnityEngine;

/// <summary>
/// Offered when the player cannot pay for a purchase: shows how many coins it needs.
/// </summary>
public class BuyCoinsPlane : MonoBehaviour
{
	private int coinsNeeded;

	public void Show(int coinsNeeded)
	{
		this.coinsNeeded = coinsNeeded;
		gameObject.SetActive(true);
	}

	void OnGUI()
	{
		GUILayout.Label(coinsNeeded + " " + TextStrings.Billing.Coins, GUI.skin.GetStyle("heading"));
		if(GUILayout.Button(TextStrings.MainMenu.CloseButtonText))
		{
			gameObject.SetActive(false);
		}
	}
}
