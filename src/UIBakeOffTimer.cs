/*
 * Counts down a 90-second bake-off round, shows the progress text and a minutes:seconds clock, and
 * raises a time-up event once at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBakeOffTimer : MonoBehaviour
{
	public RectTransform m_BarTransform;
	public Text m_TextProgress;
	public Text m_TextTimer;

	private float m_Timer;
	private float m_MaxTime = 90f;
	private bool m_IsRunning;

	void Start()
	{
	}

	void Update()
	{
		if (m_IsRunning)
		{
			m_Timer -= Time.deltaTime;
			if (m_Timer < 0f)
			{
				m_Timer = 0f;
				m_IsRunning = false;
				EventManager.TriggerEvent("BakeOffTimeUp");
			}

			m_TextProgress.text = Singleton<PlayerProfile>.Instance.bakeOffManager.GetProgressText();

			// The time is cut to whole seconds, e.g. 75.4 becomes 75 and shows as "1:15".
			m_TextTimer.text = ((int)m_Timer / 60) + ":" + ((int)m_Timer % 60).ToString("00");
		}
	}

	public void StartRun()
	{
		m_IsRunning = true;
		m_Timer = m_MaxTime;
	}

	public void StopAndHide()
	{
		m_IsRunning = false;
		gameObject.SetActive(false);
	}
}
