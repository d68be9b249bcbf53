/*
 * Shows and hides a popup whose Animator has a Hide trigger leading to a PanelDisappear state, and
 * keeps a static count of open popups shared by all instances. Show activates the object and adds
 * to the count. Hide fires the trigger, lowers the count, and starts a coroutine that deactivates
 * the object once that state has played through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIPopup : MonoBehaviour {
    Animator m_Animator;

    public bool m_AvoidBackKey;
    public static int m_PopupCount = 0;

    void Awake()
    {
        m_Animator = GetComponent<Animator>();
    }

    void Start () {
    }
	
    void Update()
    {
        // Escape, which Unity also reports for the Android back button, hides the popup unless
        // m_AvoidBackKey is set.
        if (Input.GetKeyDown(KeyCode.Escape) && !m_AvoidBackKey)
        {
            Hide();
        }
    }

    public void Show() {
        gameObject.SetActive(true);
        m_PopupCount++;
    }

    public void Hide() {
      // A popup already hiding is not hidden again.
      if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("PanelDisappear")) {
          return;
      }
      m_Animator.SetTrigger("Hide");
      StartCoroutine(WaitAnimationEnded());
      m_PopupCount--;
      // The count is clamped at zero because Hide can run on popups that were not opened through
      // Show.
      if (m_PopupCount < 0) {
          m_PopupCount = 0;
      }
    }

    IEnumerator WaitAnimationEnded()
    {
        // First waits for the transition into PanelDisappear, then waits until that state reaches
        // normalizedTime 1 or is left.
        while (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("PanelDisappear"))
        {
            yield return null;
        }

        while (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("PanelDisappear")
            && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            yield return null;
        }
        gameObject.SetActive(false);
    }

    public static void ResetPopupCount() {
        m_PopupCount = 0;
    }
}
