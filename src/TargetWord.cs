/*
 * Lays out one target word as a row of letter frames and tracks whether the whole word is
 * revealed. InitTargetWord spawns its own frames from the pool and Release returns them. In the
 * cross mode, InitTargetWordCross stores only the word, the caller adds frames with
 * AddLetterCross, and ReleaseCross just forgets them. ShowAnswer, OpenNoEffect, OnHint and
 * UpdateStatus each open letters or check them and set the opened and completed flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TargetWord : MonoBehaviour
{
	public float m_BoundWidth;
	public float m_BoundHeight;

	private List<LetterFrame> m_Letters = new List<LetterFrame>();
	private int m_CharacterCount = 0;
	private string m_Word;

	public bool opened = false;
	public bool completed = false;
	public int hintCount = 0;

	void Start()
	{

	}

	void Update()
	{

	}

	public void InitTargetWord(string word, float size)
	{
		opened = false;
		completed = false;
		hintCount = 0;

		m_CharacterCount = word.Length;
		m_BoundHeight = size;
		// Letters are size wide with a quarter-size gap between them, e.g. 4 letters at size 1
		// give 4 + 3 × 0.25 = 4.75.
		m_BoundWidth = m_CharacterCount * size + (m_CharacterCount - 1) * 0.25f * size;

		m_Word = word;

		// determine letters position
		float startX = transform.position.x - m_BoundWidth / 2f + size / 2f;
		for (int i = 0; i < word.Length; i++)
		{
			GameObject obj = SimplePool.Spawn("Letter_Frame", Vector3.zero, Quaternion.identity);
			LetterFrame letter = obj.GetComponent<LetterFrame>();
			letter.InitLetter(word[i]);

			m_Letters.Add(letter);

			obj.transform.SetParent(transform);
			obj.transform.localScale = new Vector3(size / 2.1f, size / 2.1f, size / 2.1f);
			// The first centre sits half a letter in from the left edge of a row centred on this
			// object, and each next letter is 1.25 × size further right.
			obj.transform.position = new Vector3(startX + i * (size + 0.25f * size), transform.position.y, 0f);
		}
	}

	/// <summary>
	/// No frames are spawned here, so m_Letters stays empty until AddLetterCross supplies them.
	/// </summary>
	public void InitTargetWordCross(string word)
	{
		opened = false;
		completed = false;
		hintCount = 0;
		m_CharacterCount = word.Length;
		m_Word = word;
	}

	public void AddLetterCross(LetterFrame letter)
	{
		m_Letters.Add(letter);
	}

	public void Release()
	{
		// release letters
		for (int i=0; i<m_Letters.Count; i++)
		{
			m_Letters[i].transform.SetParent(null);
			SimplePool.Despawn(m_Letters[i].gameObject);
		}

		m_Letters.Clear();
	}

	public void ReleaseCross()
	{
		// Only the list is cleared, and the cross frames are not despawned.
		m_Letters.Clear();
	}

	public string GetWord()
	{
		return m_Word;
	}

	public void ShowAnswer()
	{
		opened = true;
		StartCoroutine(coShowAnswer());
	}

	/// <summary>
	/// Letters already open are skipped without waiting, the others open 0.1 s apart, and completed
	/// is set only after the last one.
	/// </summary>
	private IEnumerator coShowAnswer()
	{
		for (int i = 0; i < m_Letters.Count; i++)
		{
			if (!m_Letters[i].opened)
			{
				m_Letters[i].ShowAnswer();
				yield return Yielders.Get(0.1f);
			}
		}
		completed = true;
	}

	public void OpenNoEffect()
	{
		for (int i = 0; i < m_Letters.Count; i++)
		{
			m_Letters[i].ShowAnswerNoEffect();
		}

		opened = true;
		completed = true;
	}

	/// <summary>
	/// Hints open letters strictly left to right by hintCount, whether or not a letter is already
	/// open, and the word completes when the count reaches the letter total.
	/// </summary>
	public void OnHint()
	{
		m_Letters[hintCount].ShowAnswer();
		hintCount++;

		if (hintCount == m_Letters.Count)
		{
			opened = true;
			completed = true;
		}
	}

	public void SetAsSpecialKeyword()
	{
		for (int i = 0; i < m_Letters.Count; i++)
		{
			m_Letters[i].SetHasReward();
		}
	}

	public void SetAsComplimentKeyword()
	{
		// Only the first letter is marked as carrying a reward.
		m_Letters[0].SetHasReward();
	}

	/// <summary>
	/// The word counts as done only when every letter is open.
	/// </summary>
	public void UpdateStatus()
	{
		bool someLetterClosed = false;
		for (int i = 0; i < m_Letters.Count; i++)
		{
			if (!m_Letters[i].opened)
			{
				someLetterClosed = true;
				break;
			}
		}

		if (!someLetterClosed)
		{
			opened = true;
			completed = true;
		}
		else
		{
			opened = false;
			completed = false;
		}
	}
}
