/*
 * Drives the tutorial overlays. Each step is a child object named after its number or a text name,
 * and ShowTutorial activates that child while deactivating the previous one. OnEnd handlers, wired
 * to step buttons, either chain to the next step, such as 71 to 72 to 73, or hide the whole
 * overlay. Completion of steps 1 and 2 is saved in PlayerPrefs under keys such as TutorialStep1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITutorial : Singleton<UITutorial>
{
    /// <summary>
    /// Child step currently shown; null means no step is open, which is what IsOn reports.
    /// </summary>
    GameObject m_ActiveStep;
    /// <summary>
    /// Last numbered step shown, reset to -1 by HideTutorial; named steps leave it unchanged.
    /// </summary>
    int m_CurrentStep;

    public GameObject m_DashLine1;
    public GameObject m_DashLine2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnd1()
    {
        SetTutorialStepComplete(1);
        m_DashLine1.gameObject.SetActive(false);
        // Step 2 appears after a 1 second delay; the coroutine runs on this object, so the object
        // must stay active for that second.
        StartCoroutine(DoAfterSeconds(1, () => {
            ShowTutorial(2);
        }));
    }

    public void OnEnd2()
    {
        SetTutorialStepComplete(2);
        m_DashLine2.gameObject.SetActive(false);
        HideTutorial();
    }

    public void OnEnd13()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial(14);
    }

    public void OnEnd211()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    public void OnEnd14()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    public void OnEnd21()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    public void OnEnd31()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    public void OnEnd32()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    public void OnEnd41()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial(42);
    }

    public void OnEnd43()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    public void OnEnd42()
    {
        HideTutorial();
    }
    public void OnEnd71()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial(72);
    }
    public void OnEnd72()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial(73);
    }
    /// <summary>
    /// Hides the step but keeps m_ActiveStep and the overlay active, so IsOn still returns true;
    /// OnEnd74 and OnEnd113 behave the same way.
    /// </summary>
    public void OnEnd73()
    {
        SoundManager.Instance.PlayButtonClick();
        m_ActiveStep.SetActive(false);
    }
    public void OnEnd74()
    {
        SoundManager.Instance.PlayButtonClick();
        m_ActiveStep.SetActive(false);
    }

    public void OnEndEvent1()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial("Event2");
    }

    public void OnEndEvent2()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial("Event3");
    }

    public void OnEndEvent3()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    public void OnEnd75()
    {
        SoundManager.Instance.PlayButtonClick();
        HideTutorial();
    }

    /// <summary>
    /// Steps 1 and 2 also show their dash line guides.
    /// </summary>
    public void ShowTutorial(int step)
    {
        if (step == 1)
        {
            m_DashLine1.gameObject.SetActive(true);
        }
        if (step == 2)
        {
            m_DashLine2.gameObject.SetActive(true);
        }
        // Activates the overlay first, since HideTutorial may have deactivated it.
        gameObject.SetActive(true);
        if (m_ActiveStep != null)
        {
            m_ActiveStep.SetActive(false);
        }
        // transform.Find returns null when no direct child has that name, so an unknown step
        // throws here.
        m_ActiveStep = transform.Find(step.ToString()).gameObject;
        m_ActiveStep.SetActive(true);
        m_CurrentStep = step;
    }

    /// <summary>
    /// Named variant used for the event steps; unlike the numbered one, it leaves m_CurrentStep
    /// unchanged.
    /// </summary>
    public void ShowTutorial(string name)
    {
        gameObject.SetActive(true);
        if (m_ActiveStep != null)
        {
            m_ActiveStep.SetActive(false);
        }
        m_ActiveStep = transform.Find(name).gameObject;
        m_ActiveStep.SetActive(true);
    }

    public void HideTutorial()
    {
        if (m_ActiveStep != null)
        {
            m_ActiveStep.SetActive(false);
            m_ActiveStep = null;
        }
        // Deactivates the whole overlay as well, so the next ShowTutorial has to reactivate it.
        gameObject.SetActive(false);
        m_CurrentStep = -1;
    }

    public bool IsOn()
    {
        return m_ActiveStep != null;
    }

    /// <summary>
    /// Waits using the shared cached WaitForSeconds from Yielders.
    /// </summary>
    IEnumerator DoAfterSeconds(float secs, System.Action action)
    {
        yield return Yielders.Get(secs);
        action();
    }

    public void OnEnd111()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial(112);
    }

    public void OnEnd112()
    {
        SoundManager.Instance.PlayButtonClick();
        ShowTutorial(113);
    }

    public void OnEnd113()
    {
        m_ActiveStep.SetActive(false);
    }

    public  void SetTutorialStepComplete(int step)
    {
        // Stores 1 under a key such as TutorialStep1; IsStepCompleted reads with a default of 0,
        // so unsaved steps count as incomplete.
        PlayerPrefs.SetInt("TutorialStep" + step, 1);
    }

    public bool IsStepCompleted(int step)
    {
        return PlayerPrefs.GetInt("TutorialStep" + step, 0) == 1;
    }

    public int GetCurrentStep()
    {
        return m_CurrentStep;
    }
}
