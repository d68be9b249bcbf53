/*
 * Keeps the player's progress and settings (coins, stars, hints, picks, pack progress, unlocks,
 * options, counters and starter-pack state) as PlayerPrefs keys, so getters read storage directly
 * and every Add/Use call writes back at once. Changes to coins, stars, hints, picks and hidden
 * words raise named EventManager events for listeners. Awake builds the quest and bake-off
 * managers and calls the daily gift's OnUserLogged. Start then loads the free-spin counter and
 * bake-off data, clears the daily ad-spin count on a new day and restores the starter-pack
 * countdown, which Update ticks down each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerProfile : Singleton<PlayerProfile> {
		
	private int m_Coin;
	private int m_Star;
    private List<int> m_BasicCompleted;
    private List<int> m_PremiumCompleted;
    private List<bool> m_PremiumUnlocked;
	private QuestManager m_QuestManager;
	private BakeOffManager m_BakeoffManager;
	/// <summary>
	/// Seconds left on the starter-pack offer; kept only in memory and rebuilt from the stored
	/// unlock time by LoadStarterPackTimeLeft.
	/// </summary>
	private double m_StarterPackTimeLeft = 0;

	/// <summary>
	/// Free spins refill one at a time every 21600 seconds (24*60*60/4, six hours), up to at most
	/// 1, starting at 1; the count is read from PlayerPrefs only when Start calls Load, so
	/// GetFreeSpin returns 0 before then.
	/// </summary>
	TimeRefillUnit m_FreeSpinCounter = new TimeRefillUnit(24 * 60 * 60 / 4, 1, 1, "FreeSpin");
	DailyGift m_DailyGift = new DailyGift();

    public QuestManager questManager { get { return m_QuestManager; } }
	public BakeOffManager bakeOffManager { get { return m_BakeoffManager; } }
	public DailyGift dailyGift { get { return m_DailyGift; } }

	void Awake () 
	{
		m_QuestManager = new QuestManager ();
		m_BakeoffManager = new BakeOffManager ();
		m_DailyGift.OnUserLogged();
	}

	public void Start () 
	{
		// Load runs before the first Update so the refill clock works from the saved count and
		// time.
		m_FreeSpinCounter.Load ();
		m_BakeoffManager.Load ();
		CheckAndResetDailyAdSpin ();
		LoadStarterPackTimeLeft ();
	}

	public void Update()
	{
		m_FreeSpinCounter.Update ();
		if (IsStarterPackAvailable ()) 
		{
			// Counts down with frame time while the offer is active; dropping below zero closes
			// it, setting status 2, which stops further ticking.
			m_StarterPackTimeLeft -= Time.deltaTime;
			if (m_StarterPackTimeLeft < 0) 
			{
				CloseStarterPack ();
			}
		}
	}

	public int GetFreeSpin()
	{
		return m_FreeSpinCounter.GetCurrentValue ();
	}

	public void ConsumeFreeSpin()
	{
		m_FreeSpinCounter.Consume ();
	}

	public string GetTimeToNextFreeSpin()
	{
		// Format 3 gives hh:mm:ss; an empty string comes back while a spin is available.
		return m_FreeSpinCounter.GetTimeToNextAdd (3, string.Empty);
	}

    #region Current Level Info

	public void SetCurrentLevelInfo(string s)
	{
		PlayerPrefs.SetString ("CurrentLevel", s);
	}

    public string GetCurrentLevelInfo()
    {
        return PlayerPrefs.GetString("CurrentLevel");
    }

    #endregion

    #region Package

    /// <summary>
    /// Stores one past the highest completed level id per pack: with 3 stored, completing id 3
    /// stores 4, while replaying id 1 keeps 3.
    /// </summary>
    public void OnLevelComplete(int pack, int id)
    {
	    int highestLevel = GetCompletedLevels(pack);
		
	    if (highestLevel <= id)
	    {
			highestLevel = id + 1;
	    }

        SetCompletedLevels(pack, id, highestLevel);
    }

    public int GetCompletedLevels(int id)
    {
	    return PlayerPrefs.GetInt("Pack-" + id, 0);
    }

    public void SetCompletedLevels(int id, int level, int value)
    {
        PlayerPrefs.SetInt("Pack-" + id, value);
    }

    #endregion

    #region Premium Pack

    public bool IsPremiumPackUnlocked(int pack)
    {
		// Any stored value other than 1, including the missing-key default 0, counts as locked.
		return PlayerPrefs.GetInt("unlocked-" + pack, 0) == 1;
    }

    public void SetPremiumPackUnlocked(int pack)
    {
		PlayerPrefs.SetInt ("unlocked-" + pack, 1);
    }

    #endregion

	#region Player Info

	public int GetCoin()
	{
		// A player with no saved balance starts with 50 coins.
		return PlayerPrefs.GetInt ("coin", 50);
	}

	private void SetCoin(int x)
	{
		PlayerPrefs.SetInt ("coin", x);
	}

	public void AddCoin(int amount)
	{
		int coin = GetCoin ();
		coin += amount;
		SetCoin (coin);
		EventManager.TriggerEvent ("CoinChanged");
	}

	public void UseCoin(int amount)
	{
		int coin = GetCoin ();
		coin -= amount;
		SetCoin (coin);
		EventManager.TriggerEvent ("CoinChanged");
	}

	public int GetStar()
	{
		return PlayerPrefs.GetInt ("star", 0);
	}

	private void SetStar(int x)
	{
		PlayerPrefs.SetInt ("star", x);
	}

	public void AddStar(int amount)
	{
		int star = GetStar ();
		star += amount;
		SetStar (star);
		EventManager.TriggerEvent ("StarChanged");
	}

	#endregion

	#region User Option

	/// <summary>
	/// Options are stored as ints and read as 1 when never set.
	/// </summary>
	public int GetSoundState()
	{
		return PlayerPrefs.GetInt ("Sound", 1);
	}

	public int GetMusicState()
	{
		return PlayerPrefs.GetInt ("Music", 1);
	}

	public int GetNotiState()
	{
		return PlayerPrefs.GetInt ("PushNotificationOn", 1);
	}

	public void SetSoundState(int value)
	{
		PlayerPrefs.SetInt ("Sound", value);
	}

	public void SetMusicState(int value)
	{
		PlayerPrefs.SetInt ("Music", value);
	}

	public void SetNotiState(int value)
	{
		PlayerPrefs.SetInt ("PushNotificationOn", value);
	}

	#endregion

	#region Win Count

	public int GetTotalWinCount()
	{
		return PlayerPrefs.GetInt ("WinCount", 0);
	}

	private void SetTotalWinCount(int x)
	{
		PlayerPrefs.SetInt ("WinCount", x);
	}

	public void AddWinCount(int amount)
	{
		int currentWin = GetTotalWinCount ();
		currentWin += amount;
		SetTotalWinCount (currentWin);
	}

	#endregion

	#region Hidden word

	public int GetHiddenWord()
	{
		return PlayerPrefs.GetInt ("HiddenWord", 0);
	}

	private void SetHiddenWord(int x)
	{
		PlayerPrefs.SetInt ("HiddenWord", x);
	}

	public void AddHiddenWord(int amount)
	{
		int collected = GetHiddenWord ();
		collected += amount;
		SetHiddenWord (collected);
		EventManager.TriggerEvent ("HiddenWordCollected");
	}

	#endregion

	#region Hint

	public int GetHint()
	{
		// Starts at 2 hints when the key is absent.
		return PlayerPrefs.GetInt ("hint", 2);
	}

	private void SetHint(int x)
	{
		PlayerPrefs.SetInt ("hint", x);
	}

	public void AddHint(int amount)
	{
		int hint = GetHint ();
		hint += amount;
		SetHint (hint);
		EventManager.TriggerEvent ("HintChanged");
	}

	public void UseHint(int amount)
	{
		int hint = GetHint ();
		hint -= amount;
		SetHint (hint);
		EventManager.TriggerEvent ("HintChanged");
	}

	#endregion

	#region Pick

	public int GetPick()
	{
		// Starts at 50 picks when the key is absent.
		return PlayerPrefs.GetInt ("pick", 50);
	}

	private void SetPick(int x)
	{
		PlayerPrefs.SetInt ("pick", x);
	}

	public void AddPick(int amount)
	{
		int pick = GetPick ();
		pick += amount;
		SetPick (pick);
		EventManager.TriggerEvent ("PickChanged");
	}

	public void UsePick(int amount)
	{
		int pick = GetPick ();
		pick -= amount;
		SetPick (pick);
		EventManager.TriggerEvent ("PickChanged");
	}

	#endregion

	#region Review

	public int GetReviewStatus()
	{
		//1 reviewed
		return PlayerPrefs.GetInt ("Reviewed", 0);
	}

	public void SetReviewed()
	{		
		PlayerPrefs.SetInt ("Reviewed", 1);
	}

	#endregion

	#region Daily AD_Spin

	void CheckAndResetDailyAdSpin()
	{
		// The stored date text is parsed back with DateTime.Parse; with none stored, today is
		// used, so the first run sees a zero-day gap.
		DateTime resetTime = DateTime.Parse (PlayerPrefs.GetString ("DailyAdSpinResetTinm", System.DateTime.Today.ToString ()));
		TimeSpan delta = DateTime.Today - resetTime;
		// A gap of one whole day or more clears the ad-spin count; both branches store today, so
		// the next check measures from this launch's day.
		if (delta.Days >= 1) 
		{						
			PlayerPrefs.SetInt ("DailyAdSpinned", 0);	
			PlayerPrefs.SetString ("DailyAdSpinResetTinm", System.DateTime.Today.ToString ());
		} 
		else 
		{
			PlayerPrefs.SetString ("DailyAdSpinResetTinm", System.DateTime.Today.ToString ());
		}
	}

	public int GetDailyAdSpinned()
	{
		return PlayerPrefs.GetInt ("DailyAdSpinned", 0);
	}

	public void IncreaseDailyAdSpinned()
	{
		int count = GetDailyAdSpinned ();
		count++;
		PlayerPrefs.SetInt ("DailyAdSpinned", count);
	}

	#endregion

	#region StarterPack

	/// <summary>
	/// Status 1 marks the offer active; the unlock moment is stored so the 72-hour (259200-second)
	/// window survives restarts, and the in-memory countdown starts full.
	/// </summary>
	public void UnlockStarterPack()
	{
		PlayerPrefs.SetInt ("StarterPackStatus", 1);
		PlayerPrefs.SetString ("StarterPackTime", System.DateTime.Now.ToString () );
		m_StarterPackTimeLeft = 72*60*60;
		EventManager.TriggerEvent ("StarterPackChanged");
	}

	/// <summary>
	/// StarterPackStatus acts as three states: 0 never unlocked, 1 active, 2 closed.
	/// </summary>
	public bool IsStarterPackAvailable()
	{
		return PlayerPrefs.GetInt ("StarterPackStatus", 0) == 1;
	}

	public void CloseStarterPack()
	{
		PlayerPrefs.SetInt ("StarterPackStatus", 2);
		EventManager.TriggerEvent ("StarterPackChanged");		
	}

	void LoadStarterPackTimeLeft()
	{
		if (IsStarterPackAvailable ()) 
		{
			System.DateTime currentTime = System.DateTime.Now;
			DateTime resetTime = DateTime.Parse (PlayerPrefs.GetString ("StarterPackTime", System.DateTime.Now.ToString ()));
			TimeSpan delta = currentTime - resetTime;
			// Remaining time is the 72-hour window minus real time since unlock, so time with the
			// app closed counts; unlocking 80 hours ago gives a negative value and closes the
			// offer at once.
			m_StarterPackTimeLeft = 72*60*60 - delta.TotalSeconds;
			if (m_StarterPackTimeLeft < 0) 
			{
				CloseStarterPack ();
			}
		}
	}

	public string GetStarterPackTimeLeft()
	{		
		string success = "Ending soon!";
		// Example: 100000 seconds left gives 1666 minutes and 27 hours, so 1 day, 3 hours and 46
		// minutes, shown as 1days 3hours 46mins; zero or less shows the fallback text.
		if (m_StarterPackTimeLeft > 0)
		{
			int min = (int)m_StarterPackTimeLeft / 60;
			
			int hour = min / 60;
			int day = hour / 24;
			hour = hour % 24;
			min = min % 60;

			string textDay = day > 0 ? day.ToString() + "days " : string.Empty;
			success = textDay + hour.ToString() + "hours " + min.ToString() + "mins";		
		}
		return success;
	}

	public bool IsStarterPackLocked()
	{
		// Only state 0 counts as locked; a closed offer (2) is neither locked nor available.
		return PlayerPrefs.GetInt ("StarterPackStatus", 0) == 0;
	}

	#endregion
}
