using UnityEngine;

/// <summary>
/// The bake-off: GlobalConfig.EVENT_MAX_LEVEL cross levels, level/cross/0-0 onwards, played in
/// order. The next level and the prizes taken are saved.
/// </summary>
public class BakeOffManager
{
	private int m_CurrentLevel;
	private int m_PrizeCollected;
	private int m_WordsOpened;
	private int m_WordsCount;

	public void Load()
	{
		m_CurrentLevel = PlayerPrefs.GetInt("BakeOffLevel", 0);
		m_PrizeCollected = PlayerPrefs.GetInt("BakeOffPrize", 0);
	}

	/// <summary>
	/// Begins a run on the current level: no words found yet out of the level's words.
	/// </summary>
	public void Start()
	{
		m_WordsOpened = 0;
		LevelInfoCross info = LevelInfoCross.GetLevelInfo(GetCurrentPlayPack(), GetCurrentPlayLevel());
		m_WordsCount = info != null ? info.words.Count : 0;
	}

	public int GetCurrentPlayPack()
	{
		return 0;
	}

	public int GetCurrentPlayLevel()
	{
		return m_CurrentLevel;
	}

	public void OnWordOpened()
	{
		m_WordsOpened++;
	}

	public string GetProgressText()
	{
		return m_WordsOpened + "/" + m_WordsCount;
	}

	/// <summary>
	/// The level being played is cleared: the next one is saved and begun.
	/// </summary>
	public void Next()
	{
		m_CurrentLevel++;
		PlayerPrefs.SetInt("BakeOffLevel", m_CurrentLevel);
		Start();
	}

	public bool IsFinished()
	{
		return m_CurrentLevel >= GlobalConfig.EVENT_MAX_LEVEL;
	}

	public float GetProgress()
	{
		return (float)m_CurrentLevel / GlobalConfig.EVENT_MAX_LEVEL;
	}

	public int GetPrizeCollected()
	{
		return m_PrizeCollected;
	}

	public void OnCollectPrize()
	{
		m_PrizeCollected++;
		PlayerPrefs.SetInt("BakeOffPrize", m_PrizeCollected);
	}
}
