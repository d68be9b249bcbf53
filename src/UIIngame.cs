using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game bar: hint and shuffle, with the number of hints left.
/// </summary>
public class UIIngame : MonoBehaviour
{
	public Text m_TextHint;
	public Button m_ButtonHint;
	public Button m_ButtonShuffle;

	void Start()
	{
		Refresh();

		// Keeps the hint count current whenever it changes.
		EventManager.StartListening("HintChanged", Refresh);
	}

	public void Refresh()
	{
		m_TextHint.text = Singleton<PlayerProfile>.Instance.GetHint().ToString();
	}

	/// <summary>
	/// A hint is spent only when the player has one and a letter was opened with it.
	/// </summary>
	public void OnHint()
	{
		if (Singleton<PlayerProfile>.Instance.GetHint() > 0 && Singleton<GameManager>.Instance.OnHint())
		{
			Singleton<PlayerProfile>.Instance.UseHint(1);
			SoundManager.Instance.PlayHint();
		}
	}

	public void OnShuffle()
	{
		SoundManager.Instance.PlayShuffle();
		Singleton<GameManager>.Instance.Shuffle();
	}

	public void HideButtonsForFirstTutorial()
	{
		m_ButtonHint.interactable = false;
		m_ButtonShuffle.interactable = false;
	}
}
