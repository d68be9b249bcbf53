/*
 * Drives the pause/settings popup. It has three toggles for sound, music and notifications, each
 * stored in PlayerProfile as 0 or 1, plus buttons to return to level select, go home, share a
 * screenshot or open the rate popup. Each toggle flips its stored value and redraws all three
 * buttons. The buttons are also redrawn whenever the panel is enabled, so they match values
 * changed elsewhere. The title reads SETTING or PAUSED depending on which setter the caller used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPause : MonoBehaviour
{
    public Image m_ButtonMusic;
    public Image m_ButtonSound;
    public Image m_ButtonNoti;
    public Text m_TextMusic;
    public Text m_TextSound;
    public Text m_TextNoti;

    public Sprite[] m_SoundSprite;
    public Sprite[] m_MusicSprite;
    public Sprite[] m_NotiSprite;
    public Text m_TextTitle;

    void Start() {
      RefreshButtonState();
    }

    void OnEnable()
    {
      RefreshButtonState();
    }

    void Update() {

    }

    public void OnBackToLevel()
    {
        SoundManager.Instance.PlayButtonClick();
        Singleton<UIManager>.Instance.OnBackToLevelSelect();
    }

    public void OnSound()
    {
      SoundManager.Instance.PlayButtonClick();
      int state = Singleton<PlayerProfile>.Instance.GetSoundState();
      // 1 - state flips 0 and 1. The redraw indexes the sprite arrays with this value, so stored
      // states must stay 0 or 1.
      state = 1 - state;
      Singleton<PlayerProfile>.Instance.SetSoundState(state);
      RefreshButtonState();
    }

    public void OnMusic()
    {
      SoundManager.Instance.PlayButtonClick();
      int state = Singleton<PlayerProfile>.Instance.GetMusicState();
      state = 1 - state;
      Singleton<PlayerProfile>.Instance.SetMusicState(state);
      RefreshButtonState();

      // Unlike sound, a music change also raises MusicChange for any registered listeners.
      EventManager.TriggerEvent("MusicChange");
    }

    void RefreshButtonState() {
      int sound = Singleton<PlayerProfile>.Instance.GetSoundState();
      int music = Singleton<PlayerProfile>.Instance.GetMusicState();
      int noti = Singleton<PlayerProfile>.Instance.GetNotiState();

      // A value of 1 means on. Each sprite array is indexed directly by state, so index 0 is the
      // off sprite and index 1 the on sprite.
      m_TextMusic.text = music == 1 ? "Music On" : "Music Off";
      m_TextSound.text = sound == 1 ? "Sound On" : "Sound Off";
      m_TextNoti.text = noti == 1 ? "Noti On" : "Noti Off";

      m_ButtonMusic.sprite = m_MusicSprite[music];
      m_ButtonSound.sprite = m_SoundSprite[sound];
      m_ButtonNoti.sprite = m_NotiSprite[noti];
    }

    public void OnAskFriends()
    {
      SoundManager.Instance.PlayButtonClick();
      GetComponent<UIPopup>().Hide();
      Singleton<VelsazoLib>.Instance.ShareScreenShot();
    }

    public void OnNoti() {
      SoundManager.Instance.PlayButtonClick();
      int state = Singleton<PlayerProfile>.Instance.GetNotiState();
      state = 1 - state;
      Singleton<PlayerProfile>.Instance.SetNotiState(state);
      RefreshButtonState();
    }

    public void OnClose() {
      SoundManager.Instance.PlayButtonClick();
    }

    public void Show() {
    }

    public void Hide() {
    }

    public void SetAsSetting() {
      m_TextTitle.text = "SETTING";
    }

    public void SetAsPause() {
      m_TextTitle.text = "PAUSED";
    }

    public void OnHome() {
      Singleton<UIManager>.Instance.OnHome();
    }

    public void OnRate()
    {
        SoundManager.Instance.PlayButtonClick();
        GetComponent<UIPopup>().Hide();
        Singleton<UIManager>.Instance.ShowRatePopup();
    }

    /// <summary>
    /// Waits secs using the Yielders helper, then runs action.
    /// </summary>
    IEnumerator DoAfterSeconds(float secs, System.Action action)
    {
        yield return Yielders.Get(secs);
        action();
    }
}
