using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The word list that hidden words are checked against: Resources text "dictionary", a word a line.
/// </summary>
public class Dictionary
{
	private HashSet<string> m_Words = new HashSet<string>();

	public void Load()
	{
		m_Words.Clear();
		var textFile = (TextAsset)Resources.Load("dictionary", typeof(TextAsset));
		if (textFile != null)
		{
			foreach (string line in textFile.text.Split('\n'))
			{
				m_Words.Add(line.Trim().ToLower());
			}
		}
	}

	public bool IsWordInDict(string s)
	{
		return m_Words.Contains(s);
	}
}
