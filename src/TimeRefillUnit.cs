/*
 * Keeps a counter that refills by one each fixed period of real time up to a maximum, saved in
 * PlayerPrefs under the given key and a matching LastTimeAdd key. Load must run before use to read
 * the count and the time of the last change. Consume spends one and saves; Update, called
 * regularly, adds any refills due since that time and refreshes the seconds left that
 * GetTimeToNextAdd formats.
 */
using UnityEngine;
using System;

public class TimeRefillUnit 
{

    private int m_CurrentValue;
    private int m_DefaultValue;
    private DateTime m_LastTimeChange;
    private int m_TimeToNextAdd;
    private string m_KeyValue;
    private string m_KeyTime;
    private string m_EventName;
    /// <summary>
    /// Refill period in seconds; the constructor overwrites it.
    /// </summary>
    private int m_TimeForRefill = 43200;
	private int m_MaxValue = 1;

    public TimeRefillUnit(int refillTime, int maxValue, int defaultValue, string key, string eventToTrigger = null)
    {
        m_TimeForRefill = refillTime;
	    m_MaxValue = maxValue;
        m_DefaultValue = defaultValue;
        m_KeyValue = key;
        m_KeyTime = "LastTimeAdd" + key;
        m_EventName = eventToTrigger;
    }

    public void Load()
    {
        m_CurrentValue = PlayerPrefs.GetInt(m_KeyValue, m_DefaultValue);
        string defaultDateTime = System.DateTime.Now.ToString();
	    // With no saved time the refill clock starts now; the time is stored with ToString and
	    // read back with DateTime.Parse.
	    string strForParse = PlayerPrefs.GetString(m_KeyTime, defaultDateTime);
        m_LastTimeChange = DateTime.Parse(strForParse);
    }

    public void Save()
    {
        PlayerPrefs.SetInt(m_KeyValue, m_CurrentValue);
        PlayerPrefs.SetString(m_KeyTime, m_LastTimeChange.ToString());
    }

    void UpdateLastTimeChanged()
    {
        m_LastTimeChange = System.DateTime.Now;
    }

    public void Consume()
    {
        // While full, Update does not move the clock, so spending from full restarts the refill
        // period from now.
        if (m_CurrentValue == m_MaxValue)
        {
            UpdateLastTimeChanged();
        }

        // Never drops below 0, so consuming at zero only saves and raises the event.
        m_CurrentValue--;
        if (m_CurrentValue < 0)
            m_CurrentValue = 0;

	    Save ();

        if (!string.IsNullOrEmpty(m_EventName))
        {
            EventManager.TriggerEvent(m_EventName);
        }		
    }

    public int GetCurrentValue()
    {
        return m_CurrentValue;
    }

    public string GetTimeToNextAdd(int type, string _defValue)
	{
		// Type 3 reads m_TimeToNextAdd as seconds: 14800 gives 246 minutes and 40 seconds, then 4
		// hours 6 minutes, shown as 04:06:40; at max it returns _defValue.
		if (type == 3) 
		{
			string res = _defValue;
			if (m_CurrentValue < m_MaxValue)
			{
				int min = m_TimeToNextAdd / 60;
				int sec = m_TimeToNextAdd % 60;

				int hour = min / 60;
				min = min % 60;

				string textHour = hour >= 10 ? hour.ToString() : "0" + hour.ToString();
				string textMin = min >= 10 ? min.ToString () : "0" + min.ToString ();
				string textSec = sec >= 10 ? sec.ToString() : "0" + sec.ToString();
				res = textHour + ":" + textMin + ":" + textSec;
			}
			return res;
		}
		if (type == 2) 
		{
			string res = _defValue;
			if (m_CurrentValue < m_MaxValue) 
			{
				// Type 2 splits the same value by 60 into two fields shown as hh:mm; any other
				// type returns null.
				int hour = m_TimeToNextAdd / 60;
				int min = m_TimeToNextAdd % 60;
				
				string textHour = hour >= 10 ? hour.ToString() : "0" + hour.ToString();			
				string textMin = min >= 10 ? min.ToString () : "0" + min.ToString ();
				
				res = textHour + ":" + textMin;
			} 
			return res;
		}

		return null;
	}

    public void Update()
    {                
        if (m_CurrentValue < m_MaxValue)
        {
            DateTime currentTime = DateTime.Now;
            TimeSpan delta = currentTime - m_LastTimeChange;
            double totalSecond = delta.TotalSeconds;
            // Catches up several periods at once and moves the clock by whole periods so partial
            // progress is kept: period 21600, max 3, count 0 and 50000 seconds elapsed give count
            // 2 with 6800 seconds carried. The strict comparison means an exact full period does
            // not refill yet.
            if (totalSecond > m_TimeForRefill)
            {
                while (m_CurrentValue < m_MaxValue && totalSecond > m_TimeForRefill)
                {
                    m_CurrentValue++;
                    totalSecond -= m_TimeForRefill;
                    m_LastTimeChange += TimeSpan.FromSeconds(m_TimeForRefill);
                    Save();
                }
            }

            if (m_CurrentValue < m_MaxValue)
            {
                // Seconds until the next refill, 21600 - 6800 = 14800 in that example; it changes
                // only here, so it stays stale until Update runs while below max.
                int nextAdd = m_TimeForRefill - (int)totalSecond;

                if (m_TimeToNextAdd != nextAdd)
			    {
				    m_TimeToNextAdd = nextAdd;
			    }
            }
        }
    }
}
