using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The letter tiles on a circle. Dragging across tiles spells a word, which goes to the
/// GameManager when the pointer is let go.
/// </summary>
public class Bowl : MonoBehaviour
{
	public Spline m_Spline;

	// A tile is under the pointer within this distance of its centre.
	private const float TOUCH_RADIUS = 0.9f;

	private List<Letter> m_Letters = new List<Letter>();
	private List<Letter> m_Selected = new List<Letter>();

	/// <summary>
	/// Tiles sit evenly round the circle, the first at the top, at their resting scale.
	/// </summary>
	public void InitBowl(Vector3 position, float radius, List<string> letters)
	{
		for (int i = 0; i < letters.Count; i++)
		{
			float angle = (90f + i * 360f / letters.Count) * Mathf.Deg2Rad;
			Vector3 tilePosition = position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
			GameObject go = SimplePool.Spawn("Letter", tilePosition, Quaternion.identity);
			Letter letter = go.GetComponent<Letter>();
			letter.InitLetter(letters[i]);
			letter.OnDeselect();
			m_Letters.Add(letter);
		}
	}

	/// <summary>
	/// The tiles swap places at random and slide to them.
	/// </summary>
	public void Shuffle()
	{
		List<Vector3> places = new List<Vector3>();
		for (int i = 0; i < m_Letters.Count; i++)
		{
			places.Add(m_Letters[i].transform.position);
		}
		for (int i = places.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			Vector3 temp = places[i];
			places[i] = places[j];
			places[j] = temp;
		}
		for (int i = 0; i < m_Letters.Count; i++)
		{
			LeanTween.move(m_Letters[i].gameObject, places[i], 0.3f).setEase(LeanTweenType.easeOutQuad);
		}
	}

	public void Release()
	{
		for (int i = 0; i < m_Letters.Count; i++)
		{
			SimplePool.Despawn(m_Letters[i].gameObject);
		}
		m_Letters.Clear();
		m_Selected.Clear();
		m_Spline.Clear();
	}

	void Update()
	{
		if (Singleton<UIManager>.Instance.IsThereAnyPopupActive())
		{
			return;
		}

		Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		pointer.z = 0;
		Letter letter = GetLetterAt(pointer);

		if (Input.GetMouseButtonDown(0) && letter != null)
		{
			m_Selected.Clear();
			m_Spline.Clear();
			Select(letter);
		}
		else if (Input.GetMouseButton(0) && m_Selected.Count > 0 && letter != null)
		{
			// Back onto the tile before the last takes the last one off the word.
			if (m_Selected.Count > 1 && letter == m_Selected[m_Selected.Count - 2])
			{
				m_Selected[m_Selected.Count - 1].OnDeselect();
				m_Selected.RemoveAt(m_Selected.Count - 1);
				m_Spline.RemoveLastNode();
			}
			else if (!m_Selected.Contains(letter))
			{
				Select(letter);
			}
		}

		if (Input.GetMouseButtonUp(0) && m_Selected.Count > 0)
		{
			OnPickEnded();
		}
	}

	void Select(Letter letter)
	{
		letter.OnSelect();
		m_Selected.Add(letter);
		m_Spline.AddNode(letter.transform.position);
	}

	void OnPickEnded()
	{
		string word = string.Empty;
		for (int i = 0; i < m_Selected.Count; i++)
		{
			word += m_Selected[i].GetLetter();
		}

		WordStatus status = Singleton<GameManager>.Instance.OnWordPicked(word);

		for (int i = 0; i < m_Selected.Count; i++)
		{
			m_Selected[i].OnDeselect();
			if (status == WordStatus.RIGHT_NEW || status == WordStatus.HIDDEN_NEW)
			{
				m_Selected[i].OnRight();
			}
			else if (status == WordStatus.WRONG)
			{
				m_Selected[i].OnWrong();
			}
		}
		m_Selected.Clear();
		m_Spline.Clear();
	}

	Letter GetLetterAt(Vector3 position)
	{
		for (int i = 0; i < m_Letters.Count; i++)
		{
			if (Vector3.Distance(m_Letters[i].transform.position, position) < TOUCH_RADIUS)
			{
				return m_Letters[i];
			}
		}
		return null;
	}
}
