/*
 * Shows the player's coin total, once at start and again on each coin-change event, and opens the
 * shop from the add button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinBar : MonoBehaviour
{
	public Text m_TextCoin;

	void Start()
	{
		Refresh();

		EventManager.StartListening("CoinChanged", Refresh);
	}

	void Update()
	{


	}

	public void Refresh()
	{
		m_TextCoin.text = Singleton<PlayerProfile>.Instance.GetCoin().ToString();
	}

	public void OnAddCoin()
	{
		// The shop is not opened while the tutorial is showing.
		if (Singleton<UITutorial>.Instance.IsOn())
		{
			return;
		}

		Singleton<UIManager>.Instance.ShowShop();

		SoundManager.Instance.PlayButtonClick();
	}
}
