/*
 * Bake-off popup that shows a prize bar with four coin markers and starts a bake-off round.
 * Refresh reads the saved progress and prize count, then animates the bar and grants every prize
 * whose threshold the bar passes. Play costs coins, and without enough coins it opens the starter
 * pack or the shop. The ad button is started by a rewarded video on mobile. Update keeps the ad
 * button visible only while play is allowed and an ad is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBakeOff : MonoBehaviour
{
	public RectTransform m_BarTransform;
	public Image[] m_CoinImage;
	public Text m_TextCompleted;

	public Sprite[] m_CoinSprites;

	public GameObject m_ButtonPlay;
	public GameObject m_ButtonPlayAd;

	/// <summary>
	/// Blocks a second start until the popup is enabled again.
	/// </summary>
	private bool locked = false;
	private bool buttonOn = true;

	void Start()
	{

	}

	void OnEnable()
	{
		locked = false;
	}

	void Update()
	{
		if (buttonOn)
		{
			if (Singleton<AdsManager>.Instance.IsRewardAdReady())
			{
				m_ButtonPlayAd.gameObject.SetActive(true);
			}
			else
			{
				m_ButtonPlayAd.gameObject.SetActive(false);
			}
		}
		else
		{
			m_ButtonPlayAd.gameObject.SetActive(false);
		}
	}

	public void Refresh()
	{
		int collected = Singleton<PlayerProfile>.Instance.bakeOffManager.GetPrizeCollected();
		float progress = Singleton<PlayerProfile>.Instance.bakeOffManager.GetProgress();

		// The bar is reset to empty so the tween always grows it from zero.
		m_BarTransform.sizeDelta = new Vector2(0f, m_BarTransform.sizeDelta.y);
		for (int i = 0; i < m_CoinImage.Length; i++)
		{
			if (i < collected)
			{
				m_CoinImage[i].sprite = m_CoinSprites[0];
			}
			else
			{
				m_CoinImage[i].sprite = m_CoinSprites[1];
			}
		}

		// Runs for as many seconds as the progress value after a 0.5 s delay, e.g. progress 0.6
		// gives a 0.6 s fill.
		LeanTween.value(gameObject, 0f, progress, 1f * progress)
				 .setDelay(0.5f)
				 .setOnUpdate((float v) =>
		{
			// A full bar is 810 units wide.
			m_BarTransform.sizeDelta = new Vector2(v * 810f, m_BarTransform.sizeDelta.y);

			// collected starts at the saved prize count, so prizes already taken are skipped.
			// Thresholds above 0, 0.5 and 0.8, then about 1, grant 15, 25, 60 and 100 coins once
			// each. For example, with collected 2 and progress 0.9, only the third prize is
			// granted. Several prizes can be granted in one frame if the value jumps past more
			// than one threshold.
			if (v > 0f && collected < 1)
			{
				collected++;
				Singleton<UIManager>.Instance.ShowFlyingCoin(m_CoinImage[0].transform.position, 0.7f, 1, 15, true);
				Singleton<PlayerProfile>.Instance.bakeOffManager.OnCollectPrize();
				m_CoinImage[0].sprite = m_CoinSprites[0];
			}

			if (v > 0.5 && collected < 2)
			{
				collected++;
				Singleton<UIManager>.Instance.ShowFlyingCoin(m_CoinImage[1].transform.position, 0.7f, 1, 25, true);
				Singleton<PlayerProfile>.Instance.bakeOffManager.OnCollectPrize();
				m_CoinImage[1].sprite = m_CoinSprites[0];
			}

			if (v > 0.8 && collected < 3)
			{
				collected++;
				Singleton<UIManager>.Instance.ShowFlyingCoin(m_CoinImage[2].transform.position, 0.7f, 1, 60, true);
				Singleton<PlayerProfile>.Instance.bakeOffManager.OnCollectPrize();
				m_CoinImage[2].sprite = m_CoinSprites[0];
			}

			if (Mathf.Approximately(v, 1f) && collected < 4)
			{
				collected++;
				Singleton<UIManager>.Instance.ShowFlyingCoin(m_CoinImage[3].transform.position, 0.7f, 1, 100, true);
				Singleton<PlayerProfile>.Instance.bakeOffManager.OnCollectPrize();
				m_CoinImage[3].sprite = m_CoinSprites[0];
			}
		});

		// At full progress both play buttons hide, and buttonOn false stops Update from showing
		// the ad button again.
		if (Mathf.Approximately(progress, 1f))
		{
			m_TextCompleted.gameObject.SetActive(true);
			m_ButtonPlay.gameObject.SetActive(false);
			m_ButtonPlayAd.gameObject.SetActive(false);
			buttonOn = false;
		}
		else
		{
			m_TextCompleted.gameObject.SetActive(false);
			m_ButtonPlay.gameObject.SetActive(true);
			buttonOn = true;
		}
	}

	public void OnClose()
	{
		SoundManager.Instance.PlayButtonClick();
		GetComponent<UIPopup>().Hide();
	}

	public void OnPlay()
	{
		if (locked)
		{
			return;
		}

		SoundManager.Instance.PlayButtonClick();

		// Starting a round costs 15 coins.
		if (Singleton<PlayerProfile>.Instance.GetCoin() >= 15)
		{
			Singleton<PlayerProfile>.Instance.UseCoin(15);
			GetComponent<UIPopup>().Hide();
			Singleton<UIManager>.Instance.OnPlayBakeOff();
			locked = true;
		}
		else
		{
			// When coins run short, a locked starter pack is unlocked first and then shown if
			// available, otherwise the shop opens.
			if (Singleton<PlayerProfile>.Instance.IsStarterPackLocked())
			{
				Singleton<PlayerProfile>.Instance.UnlockStarterPack();
			}

			if (Singleton<PlayerProfile>.Instance.IsStarterPackAvailable())
			{
				Singleton<UIManager>.Instance.ShowStarterPack();
			}
			else
			{
				Singleton<UIManager>.Instance.ShowShop();
			}
		}
	}

	public void OnPlayAd()
	{
		if (locked)
		{
			return;
		}

		GetComponent<UIPopup>().Hide();
		Singleton<UIManager>.Instance.OnPlayBakeOff();
		locked = true;
	}

	public void OnWatchAdsForPlay()
	{
		SoundManager.Instance.PlayButtonClick();

		// Only on mobile does the round wait for the rewarded video callback, while other
		// platforms start it at once.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Singleton<AdsManager>.Instance.ShowRewardedVideo(OnPlayAd);
			AnalyticsManager.LogEventWatchRewardedAds(RewardedAdsPlacement.DAILY_CHALLENGE);
		}
		else
		{
			OnPlayAd();
		}
	}
}
