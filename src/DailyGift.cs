using System;
using UnityEngine;

/// <summary>
/// Counts the calendar days the game was played on; each new day brings a new gift and counts
/// towards the seven-day quest.
/// </summary>
public class DailyGift
{
	public void OnUserLogged()
	{
		string lastDay = PlayerPrefs.GetString("DailyGiftLastDay", string.Empty);
		if (!string.IsNullOrEmpty(lastDay) && (DateTime.Today - DateTime.Parse(lastDay)).Days < 1)
		{
			return;
		}

		PlayerPrefs.SetString("DailyGiftLastDay", DateTime.Today.ToString());
		PlayerPrefs.SetInt("DailyGiftDayCount", GetDayCount() + 1);
		PlayerPrefs.SetInt("DailyGiftNew", 1);
		Singleton<PlayerProfile>.Instance.questManager.OnDailyLogin();
	}

	public int GetDayCount()
	{
		return PlayerPrefs.GetInt("DailyGiftDayCount", 0);
	}

	public bool HasNewGift()
	{
		return PlayerPrefs.GetInt("DailyGiftNew", 0) == 1;
	}

	public void Showed()
	{
		PlayerPrefs.SetInt("DailyGiftNew", 0);
	}
}
