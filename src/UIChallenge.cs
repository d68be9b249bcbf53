/*
 * Its bake-off action closes this popup with a click sound, then asks the UI manager to show the
 * bake-off popup.
 */
using UnityEngine;

public class UIChallenge : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	public void OnBakeOff()
	{
		OnClose();
		Singleton<UIManager>.Instance.ShowBakeOff();
	}

	public void OnClose()
	{
		GetComponent<UIPopup>().Hide();

		SoundManager.Instance.PlayButtonClick();
	}
}
