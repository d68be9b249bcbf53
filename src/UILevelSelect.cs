using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The levels of one pack, a button each; a level opens once the one before it is completed.
/// </summary>
public class UILevelSelect : MonoBehaviour
{
	public GameObject m_LevelButtonPrefab;
	public Transform m_Content;

	List<GameObject> m_Buttons = new List<GameObject>();

	/// <summary>
	/// The buttons are made anew for the pack each time.
	/// </summary>
	public void SetPackage(int pack)
	{
		for (int i = 0; i < m_Buttons.Count; i++)
		{
			Destroy(m_Buttons[i]);
		}
		m_Buttons.Clear();

		int completed = Singleton<PlayerProfile>.Instance.GetCompletedLevels(pack);
		for (int i = 0; i < Singleton<GameConfig>.Instance.GetPackageInfo(pack).totalLevels; i++)
		{
			var levelObject = Instantiate(m_LevelButtonPrefab, Vector3.zero, Quaternion.identity);
			levelObject.transform.SetParent(m_Content);
			levelObject.transform.localScale = Vector3.one;
			levelObject.transform.Find("Text").GetComponent<Text>().text = (i + 1).ToString();

			var button = levelObject.GetComponent<Button>();
			button.interactable = i <= completed;
			// Copied so each button's closure keeps its own level.
			int level = i;
			button.onClick.AddListener(() =>
			{
				OnLevelSelect(pack, level);
			});
			m_Buttons.Add(levelObject);
		}
	}

	public void OnLevelSelect(int pack, int level)
	{
		SoundManager.Instance.PlayButtonClick();
		Singleton<UIManager>.Instance.OnPlay(0, pack, level);
	}

	public void OnBack()
	{
		SoundManager.Instance.PlayButtonClick();
		Singleton<UIManager>.Instance.OnBackLevelSelect();
	}
}
