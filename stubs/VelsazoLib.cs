// Stand-in for the publisher's library (VelsazoLib), written from its callers: ad settings, purchases
// handed to Purchaser, ad removal, interstitials shown by an ad stand-in behind the loading cover,
// store rating and sharing, and a banner that comes up when it starts.
using System;
using System.Collections;
using UnityEngine;

public class AdsConfig
{
	public int maxDailySpin = 5;
	public int minLevelToShowAds = 3;
	public int showFirstInterOnDay2 = 1;
}

public class VelsazoLib : Singleton<VelsazoLib>
{
	public AdsConfig adsConfig = new AdsConfig();
	public bool isWaitingAds;
	public bool isWaitingIAP;

	Action<string> m_OnBuySuccess;

	/// <summary>
	/// The banner comes up unless ads are removed; the game is told its height in pixels.
	/// </summary>
	void Start()
	{
		if (PlayerPrefs.GetInt("AdRemoved", 0) == 0)
		{
			Singleton<UIManager>.Instance.SetBannerSize(150);
		}
	}

	/// <summary>
	/// The callback runs only if the store approves the purchase.
	/// </summary>
	public void OnBuyIAP(string productId, Action<string> onSuccess)
	{
		m_OnBuySuccess = onSuccess;
		FindObjectOfType<Purchaser>().BuyProductID(productId);
	}

	public void OnBuySuccessfull(string productId)
	{
		isWaitingIAP = false;
		if (m_OnBuySuccess != null)
		{
			m_OnBuySuccess(productId);
		}
	}

	public void RestorePurchase()
	{
		FindObjectOfType<Purchaser>().RestorePurchases();
	}

	public void SetAdRemoved()
	{
		PlayerPrefs.SetInt("AdRemoved", 1);
	}

	public string GetIAPPricingByProductID(string productId)
	{
		return FindObjectOfType<Purchaser>().GetLocalizedPriceByProductID(productId);
	}

	public void ShowInterstitial(bool isFirst)
	{
		if (PlayerPrefs.GetInt("AdRemoved", 0) == 1)
		{
			return;
		}
		StartCoroutine(coShowInterstitial());
	}

	IEnumerator coShowInterstitial()
	{
		EventManager.TriggerEvent("ShowAdLoading");
		Debug.Log("Interstitial ad shown");
		yield return new WaitForSeconds(1f);
		EventManager.TriggerEvent("InterstitialAdClosed");
	}

	public void OpenStoreRating()
	{
		Application.OpenURL("market://details");
	}

	public void ShareScreenShot()
	{
		Debug.Log("Share sheet: screenshot");
	}
}
