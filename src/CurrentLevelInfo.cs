/*
 * Holds a package and level number with lists of opened words, collected hidden words and m_Hinted
 * integers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrentLevelInfo
{
	public int package;
	public int level;
	public List<string> openedWord = new List<string> ();
	public List<string> collectedHidden = new List<string> ();
	public List<int> m_Hinted = new List<int> ();
}
