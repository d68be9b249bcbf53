/*
 * Runs the level-clear panel. Enabling it plays the clear sound, restarts the table animation and
 * hides the texts. One second later RunText shows the star count and pack percentage, adds stars
 * for a newly cleared level and animates the counters before the Next button scales in. Refresh,
 * called separately, counts the win and hides Next. OnNext ignores repeat taps, moves to the next
 * level, and either pays coins for a finished pack or chooses among the daily gift, an
 * interstitial ad and a review prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UIPanelResult : MonoBehaviour
{
  public Text m_CheerText;
  public Text m_ScoreText;
  public Text m_TotalText;
  public Text m_PercentageText;

  public GameObject m_NextButton;

  public SkeletonGraphic m_TableAnim;

  string[] m_CheerString = { "AWESOME", "STUNNING", "BRILLIANT", "FABULOUS", "GREAT"};

  bool isNew = true;

  /// <summary>
  /// Counts wins since this component was created, separately from the profile's saved total. It
  /// gates the daily gift, the day-two interstitial and the review check.
  /// </summary>
  int sessionWinCount;

  bool askedReview;

  /// <summary>
  /// Set by RunText when a newly cleared level is the last of its pack. It switches Next to its
  /// coin label and sends OnNext down the coin-reward path.
  /// </summary>
  bool isPackcompleted;

  /// <summary>
  /// Cleared by Refresh and set on the first OnNext, so extra taps do nothing until the next
  /// result.
  /// </summary>
  bool nextPressed;

    // Use this for initialization
    void Start()
    {
        // Random.Range with int bounds excludes the upper bound, so any of the five words can
        // appear. Start runs once, so later results reuse the same word.
        m_CheerText.text = m_CheerString[Random.Range(0, m_CheerString.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnEnable()
    {
      SoundManager.Instance.PlayLevelClear();

      StartCoroutine(coAvoidGlitch());

      m_ScoreText.gameObject.SetActive(false);
      m_TotalText.gameObject.SetActive(false);
      m_CheerText.gameObject.SetActive(false);
      m_PercentageText.gameObject.SetActive(false);
      StartCoroutine(DoAfterSeconds(1f, RunText));
    }

    public void Refresh() {
        sessionWinCount++;
        Singleton<PlayerProfile>.Instance.AddWinCount(1);

        int currentStar = Singleton<PlayerProfile>.Instance.GetStar();
        m_ScoreText.text = currentStar.ToString();

        m_NextButton.gameObject.transform.localScale = Vector3.zero;

        nextPressed = false;

        
    }

    public void OnNext()
    {
        if (nextPressed) return;
        nextPressed = true;
        SoundManager.Instance.PlayButtonClick();

        if (isPackcompleted)
        {
          Singleton<UIManager>.Instance.ShowFlyingCoin(
            m_NextButton.transform.Find("TextCoin/Image").transform.position,
            0.6f, 
            5, 
            20, true);
          StartCoroutine(DoAfterSeconds(1f, () => {
            Singleton<UIManager>.Instance.OnNextLevel();
            // After a finished pack, the review popup is offered only from pack 2 onward and while
            // the profile's review status is 0.
            if (Singleton<GameManager>.Instance.m_Pack > 1
              && Singleton<PlayerProfile>.Instance.GetReviewStatus() == 0) {
              ShowReview();
            }
          }));
        }
        else
        {
          Singleton<UIManager>.Instance.OnNextLevel();

          // On day count 1 or less, the daily gift shows if there have been more than three
          // session wins and a gift is pending; otherwise an interstitial shows from pack 2 onward
          // or once the level reaches the configured minimum. On later days an interstitial always
          // shows, passing true only for the session's first win when showFirstInterOnDay2 is 1.
          if (Singleton<PlayerProfile>.Instance.dailyGift.GetDayCount() <= 1) {
            if (sessionWinCount > 3
                && Singleton<PlayerProfile>.Instance.dailyGift.HasNewGift()) {
              Singleton<UIManager>.Instance.ShowDailyGift();
              Singleton<PlayerProfile>.Instance.dailyGift.Showed();
            }
            else if (Singleton<GameManager>.Instance.m_Pack > 1
                     || Singleton<GameManager>.Instance.m_Level >= Singleton<VelsazoLib>.Instance.adsConfig.minLevelToShowAds) {
              Singleton<VelsazoLib>.Instance.ShowInterstitial(false);
            }
          }
          else {
            if (Singleton<VelsazoLib>.Instance.adsConfig.showFirstInterOnDay2 == 1 && sessionWinCount == 1) {
              Singleton<VelsazoLib>.Instance.ShowInterstitial(true);
            }
            else {
              Singleton<VelsazoLib>.Instance.ShowInterstitial(false);
            }
          }
        }
    }

    public void RunText() {
        int level = Singleton<GameManager>.Instance.m_Level;
        int pack = Singleton<GameManager>.Instance.m_Pack;
        // Read before AddStar below.
        float oldStar = Singleton<PlayerProfile>.Instance.GetStar();

        float oldPercent, newPercent;
        // For a new level, the completed count is treated as already including it, so oldPercent
        // uses one fewer; e.g. 10 levels with 4 done rises from 30% to 40%. A replayed level shows
        // the same figure before and after.
        if (Singleton<GameManager>.Instance.newLevel) {
          oldPercent = 100f * (Singleton<PlayerProfile>.Instance.GetCompletedLevels(pack) - 1) /
              Singleton<GameConfig>.Instance.GetPackageInfo(pack).totalLevels;
          newPercent = 100f * Singleton<PlayerProfile>.Instance.GetCompletedLevels(pack) /
              Singleton<GameConfig>.Instance.GetPackageInfo(pack).totalLevels;
        }
        else {
          oldPercent = 100f * Singleton<PlayerProfile>.Instance.GetCompletedLevels(pack) /
              Singleton<GameConfig>.Instance.GetPackageInfo(pack).totalLevels;
          newPercent = oldPercent;
        }

        if (Singleton<GameManager>.Instance.newLevel) {
            // level is compared with totalLevels - 1, so levels are counted from zero here and the
            // last one completes the pack.
            if (level == Singleton<GameConfig>.Instance.GetPackageInfo(pack).totalLevels - 1) {
                isPackcompleted = true;
                m_NextButton.transform.Find("Text").gameObject.SetActive(false);
                m_NextButton.transform.Find("TextCoin").gameObject.SetActive(true);
            }
            else {
                isPackcompleted = false;
                m_NextButton.transform.Find("Text").gameObject.SetActive(true);
                m_NextButton.transform.Find("TextCoin").gameObject.SetActive(false);
            }
        }
        else {
            isPackcompleted = false;
            m_NextButton.transform.Find("Text").gameObject.SetActive(true);
            m_NextButton.transform.Find("TextCoin").gameObject.SetActive(false);
        }

        m_ScoreText.text = ((int)oldStar).ToString();
        m_ScoreText.gameObject.SetActive(true);
        m_TotalText.gameObject.SetActive(true);
        m_CheerText.gameObject.SetActive(true);

        m_PercentageText.text = Mathf.RoundToInt(oldPercent).ToString("F1") + "% pack completed!";

        m_PercentageText.gameObject.SetActive(true);

        if (Singleton<GameManager>.Instance.newLevel)
        {
          // Stars are added only on a first clear, using the pack's per-level star value; a replay
          // just scales in Next.
          Singleton<PlayerProfile>.Instance.AddStar(Singleton<GameConfig>.Instance.GetLevelStarByPackageID(pack));
          float newStar = Singleton<PlayerProfile>.Instance.GetStar();
          StartCoroutine(coRunText(oldStar, newStar, oldPercent, newPercent));
        }
        else {
          LeanTween.scale(m_NextButton, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeOutBack);
        }
    }

    /// <summary>
    /// The percentage counts up over 0.4s while the score pulses to 1.2x, counts from oldStar to
    /// newStar, then shrinks back. Next appears after one second.
    /// </summary>
    IEnumerator coRunText(float oldStar, float newStar, float oldPercent, float newPercent) {
        LeanTween.value(gameObject, oldPercent, newPercent, 0.4f).setEase(LeanTweenType.easeInQuad).setOnUpdate(
          (float v)=> {
              m_PercentageText.text = Mathf.RoundToInt(v).ToString() + "% pack completed!";
          }
        );

        
        // The score tweens are chained through completion callbacks: a 0.2 s grow, a 0.4 s count
        // and a 0.2 s shrink, about 0.8 s in all, so they end before Next appears at one second.
        LeanTween.scale(m_ScoreText.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(
            () => {
                LeanTween.value(gameObject, oldStar, newStar, 0.4f).setEase(LeanTweenType.easeInQuad)
                  .setOnUpdate(
                  (float value) => {
                      m_ScoreText.text = Mathf.RoundToInt(value).ToString();
                  }
                ).setOnComplete(
                    () => {
                      LeanTween.scale(m_ScoreText.gameObject, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeInQuad);
                    }
                );
            }
          );
        yield return new WaitForSeconds(1f);
        LeanTween.scale(m_NextButton, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeOutBack);
    }

    public void ShowButtonWatch() {
        if (Singleton<AdsManager>.Instance.IsRewardAdReady())
        {
        }
    }

    public void OnWatch() {
        // On Android and iPhone a rewarded video plays with OnAdWatched as its callback; on other
        // platforms the callback runs at once.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            SoundManager.Instance.PlayButtonClick();
            Singleton<AdsManager>.Instance.ShowRewardedVideo(OnAdWatched);
        }
        else {
            OnAdWatched();
        }
    }

    public void OnAdWatched() {
    }

    private void Reward() {
    }

    public void OnPingGold() {
        Singleton<PlayerProfile>.Instance.AddCoin(2);
    }

    IEnumerator DoAfterSeconds(float secs, System.Action action)
    {
        yield return Yielders.Get(secs);
        action();
    }

    bool GoodToAskForReview() {

        // Asking requires at least 10 wins this session, more than 30 saved wins in total, and no
        // earlier ask from this component.
        if (sessionWinCount >= 10 
            && Singleton<PlayerProfile>.Instance.GetTotalWinCount() > 30
            && !askedReview){
            return true;
        }
        return false;
    }

    void ShowReview() {
        Singleton<UIManager>.Instance.ShowRatePopup();
        askedReview = true;
    }

    IEnumerator coAvoidGlitch()
    {
        // The skeleton stays transparent through two end-of-frame waits, so the restarted
        // animation's first pose is applied before it becomes visible again.
        m_TableAnim.color = new Color(1, 1, 1, 0);
        yield return Yielders.EndOfFrame;
        m_TableAnim.AnimationState.ClearTracks();
        m_TableAnim.AnimationState.SetAnimation(0, "animation", false);
        yield return Yielders.EndOfFrame;
        m_TableAnim.color = new Color(1, 1, 1, 1);
    }

}
