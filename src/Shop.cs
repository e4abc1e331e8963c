using UnityEngine;

/// <summary>
/// On PanelShop: buys the removal of ads through the ad SDK's billing.
/// </summary>
public class Shop : MonoBehaviour
{
	public void BuyNoAds()
	{
		Debug.Log(AlraTec.Ad.Billing.BuyNoAds() ? "NoAds: paid" : "NoAds: not paid");
	}
}
