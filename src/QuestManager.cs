/*
 * Tracks quests that advance through tiers of rising targets and rewards. Game events call
 * QuestManager's On... methods, which pass a target id and amount to each quest in QuestList; only
 * the matching quest adds to its count, and the list is saved as JSON in PlayerPrefs after each
 * event. On a claim, QuestClaimed marks the prize collected and LevelUpQuest moves the quest to
 * its next tier from the paired require and reward tables. The constructor loads saved quests or
 * builds a fresh five-quest list at the first tier.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest
{
	public QuestTargetID questID;
	public int require;
	public int collected;
	public int prizeAmount;
	public bool prizeCollected;

	/// <summary>
	/// Parameterless constructor lets LitJson's JsonMapper.ToObject create quests when loading
	/// saved data.
	/// </summary>
	public Quest()
	{		
	}

	public Quest(QuestTargetID id, int _require, int _prizeAmount)
	{
		questID = id;
		require = _require;
		collected = 0;
		prizeCollected = false;
		prizeAmount = _prizeAmount;
	}

	/// <summary>
	/// Adds only on a matching id, but raises QuestChanged whenever this quest is complete after
	/// the call, so an event for another target also fires it once per completed quest.
	/// </summary>
	public void OnCollect(QuestTargetID id, int number)
	{
		if (questID == id) 
		{
            collected += number;
		}

		if (IsQuestComplete())
		{
			EventManager.TriggerEvent("QuestChanged");
		}
	}

	public bool IsQuestComplete()
	{
		return (collected >= require);
	}

	/// <summary>
	/// Unlisted ids give an empty description; the weekly-login text is fixed at 7 days instead of
	/// using require.
	/// </summary>
	public string GetDescription()
	{
		switch (questID) 
		{
		case QuestTargetID.BAKING_POINT:		
			return "Collect " + require + " Gingerbread Man.";						
		case QuestTargetID.COOKIE_JAR:		
			return "Fill up Timy's cookie jar " + require + " times.";						
		case QuestTargetID.WEEKLY_LOGIN:
			return "Play for 7 days in a row.";	
		case QuestTargetID.DAILY_SPIN:
			return "Use daily spin " + require + " times.";	
		case QuestTargetID.USE_HINT:
			return "Use hint " + require + " times.";	
		}
		return string.Empty;
	}
}

public class QuestList
{	
	/// <summary>
	/// Public so JsonMapper saves and restores it; order comes from InitQuestList, and GetQuestByID
	/// relies on it.
	/// </summary>
	public List<Quest> m_Quests = new List<Quest> ();

	public void OnCollect(QuestTargetID id, int number)
	{				
		for (int i = 0; i < m_Quests.Count; ++i) 
		{	
			m_Quests [i].OnCollect (id, number);		
		}
	}
}

public class QuestManager
{
	private QuestList m_QuestList;

	/// <summary>
	/// Each Require array pairs index by index with its Reward array: tier i needs Require[i] and
	/// pays Reward[i].
	/// </summary>
	private int[] m_RequireBakingPoint = new int[] { 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 150000, 200000 };
	private int[] m_RewardBakingPoint = new int[] { 5, 10, 10, 20, 20, 30, 30, 40, 40, 50, 50, 100 };

	private int[] m_RequireCookieJar = new int[] { 1, 2, 5, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
	private int[] m_RewardCookieJar = new int[] { 5, 5, 10, 10, 10, 15, 15, 20, 20, 20, 30, 30, 50 };

	private int[] m_RequireUseHint = new int[] { 5, 10, 20, 50, 100, 150, 250, 350, 450, 500, 550 };
	private int[] m_RewardUseHint = new int[] { 5, 5, 10, 10, 10, 20, 20, 20, 30, 30, 50 };

	private int[] m_RequireDailySpin = new int[] { 2, 5, 10, 20, 40, 60, 80, 100, 150, 200, 300 };
	private int[] m_RewardDailySpin = new int[] { 5, 5, 10, 10, 20, 20, 25, 30, 30, 50, 100 };

	public QuestManager()
	{
		Load ();
	}

	private void InitQuestList()
	{
		m_QuestList = new QuestList ();
		// Fixed order gives indexes 0 baking point, 1 cookie jar, 2 weekly login, 3 use hint, 4
		// daily spin; weekly login needs 7, pays 200 and has no further tiers.
		m_QuestList.m_Quests.Add (new Quest (QuestTargetID.BAKING_POINT, m_RequireBakingPoint [0], m_RewardBakingPoint [0]));
		m_QuestList.m_Quests.Add (new Quest (QuestTargetID.COOKIE_JAR, m_RequireCookieJar [0], m_RewardCookieJar [0]));
		m_QuestList.m_Quests.Add (new Quest (QuestTargetID.WEEKLY_LOGIN, 7, 200));
		m_QuestList.m_Quests.Add (new Quest (QuestTargetID.USE_HINT, m_RequireUseHint [0], m_RewardUseHint [0]));
		m_QuestList.m_Quests.Add (new Quest (QuestTargetID.DAILY_SPIN, m_RequireDailySpin [0], m_RewardDailySpin [0]));
	}

	void Save()
	{		
		PlayerPrefs.SetString ("Quests", LitJson.JsonMapper.ToJson (m_QuestList));
	}

	void Load()
	{
		string data = PlayerPrefs.GetString ("Quests");
		// No saved data starts a fresh list; saved data is used as is, without checking it against
		// the tier tables.
		if (!string.IsNullOrEmpty (data)) 
		{
			m_QuestList = LitJson.JsonMapper.ToObject<QuestList> (data);
		} 
		else 
		{
			InitQuestList ();
		}
	}

	public void On7DaysLoginComplete()
	{		
		m_QuestList.OnCollect(QuestTargetID.WEEKLY_LOGIN, 1);
		Save ();
	}

	public void OnUseHint()
	{
		m_QuestList.OnCollect(QuestTargetID.USE_HINT, 1);
		Save ();
	}

	public void OnCollectBakingPoint(int number)
	{
		Debug.Log ("Collect Baking: " + number);
		m_QuestList.OnCollect(QuestTargetID.BAKING_POINT, number);
		Save ();
	}

	public void OnCollectCookieJar(int number)
	{		
		m_QuestList.OnCollect(QuestTargetID.COOKIE_JAR, number);
		Save ();
	}

	public void OnUseDailySpin()
	{
		m_QuestList.OnCollect(QuestTargetID.DAILY_SPIN, 1);
		Save ();
	}

	public Quest GetQuestByID(int id)
	{
		// id is a list position, not a QuestTargetID; an index outside 0 to count-1 throws.
		return m_QuestList.m_Quests[id];
	}

	public int GetQuestCount()
	{
		return m_QuestList.m_Quests.Count;
	}

	public void QuestClaimed(int id)
	{	
		// Claiming does not check IsQuestComplete or add the prize; it only marks, levels up,
		// saves and raises QuestChanged.
		m_QuestList.m_Quests[id].prizeCollected = true;
		LevelUpQuest (m_QuestList.m_Quests [id]);
		Save ();
		EventManager.TriggerEvent ("QuestChanged");
	}

	/// <summary>
	/// Finds the current require in the quest's table and moves to the next entry: baking point at
	/// 100 becomes 200 with prize 10 and prizeCollected cleared. At the last tier, or for weekly
	/// login, nothing matches, so require stays and prizeCollected stays true. collected is kept,
	/// so 250 collected against the new 200 is complete at once.
	/// </summary>
	void LevelUpQuest(Quest q)
	{
		if (q.questID == QuestTargetID.BAKING_POINT) 
		{
			// Stops at Length - 1 so i + 1 stays in range.
			for (int i = 0; i < m_RequireBakingPoint.Length - 1; ++i) 
			{
				if (q.require == m_RequireBakingPoint [i]) 
				{
					q.require = m_RequireBakingPoint [i + 1];
					q.prizeAmount = m_RewardBakingPoint [i + 1];
					q.prizeCollected = false;
					break;
				}
			}
		}

		if (q.questID == QuestTargetID.DAILY_SPIN) 
		{
			for (int i = 0; i < m_RequireDailySpin.Length - 1; ++i) 
			{
				if (q.require == m_RequireDailySpin [i]) 
				{
					q.require = m_RequireDailySpin [i + 1];
					q.prizeAmount = m_RewardDailySpin [i + 1];
					q.prizeCollected = false;
					break;
				}
			}
		}
		if (q.questID == QuestTargetID.COOKIE_JAR) 
		{
			for (int i = 0; i < m_RequireCookieJar.Length - 1; ++i) 
			{
				if (q.require == m_RequireCookieJar[i]) 
				{
					q.require = m_RequireCookieJar [i + 1];
					q.prizeAmount = m_RewardCookieJar [i + 1];
					q.prizeCollected = false;
					break;
				}
			}
		}
		if (q.questID == QuestTargetID.USE_HINT) 
		{
			for (int i = 0; i < m_RequireUseHint.Length - 1; ++i) 
			{
				if (q.require == m_RequireUseHint[i]) 
				{
					q.require = m_RequireUseHint [i + 1];
					q.prizeAmount = m_RewardUseHint [i + 1];
					q.prizeCollected = false;
					break;
				}
			}
		}
	}

    /// <summary>
    /// Adds to the same weekly-login counter as On7DaysLoginComplete.
    /// </summary>
    public void OnDailyLogin()
    {
        m_QuestList.OnCollect(QuestTargetID.WEEKLY_LOGIN, 1);
        Save ();
    }
}
