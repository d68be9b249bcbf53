using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hidden word jar: how many hidden words the player has found.
/// </summary>
public class UIHiddenWord : MonoBehaviour
{
	public Text m_TextCount;

	public void Refresh()
	{
		m_TextCount.text = Singleton<PlayerProfile>.Instance.GetHiddenWord().ToString();
	}
}
