/*
 * Runs a prize wheel popup. A free or ad-paid spin starts a coroutine that accelerates the wheel
 * image, waits for the player to press stop, then decelerates it and pays the prize matching the
 * final rotation. Free spins use up a stored allowance; once it is zero, the ad-spin button
 * replaces the spin button. Update enables that button only while a rewarded ad is ready and the
 * daily ad quota is not used up. Buttons are shown and hidden with scale tweens, the wheel is
 * dimmed between spins with colour tweens, and a blinking light effect runs while the wheel turns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISpinner : MonoBehaviour
{
    /// <summary>
    /// Top spin speed in degrees per second; at 400 the wheel turns a little over one revolution
    /// per second.
    /// </summary>
    private float m_MaxVelocity = 400;

    public Image m_SpinnerImage;
    public Image m_CenterImage;

    /// <summary>
    /// Degrees per second added each second during spin-up; at 600 the wheel reaches the 400 cap in
    /// about 0.67 s.
    /// </summary>
    public float m_AccelerationUp = 600;
    public float m_AccelerationDownDown = 0;
    /// <summary>
    /// Linear braking rate in degrees per second squared; coSpin overwrites it with a value from
    /// 200 to 249 at every stop.
    /// </summary>
    public float m_AccelerationDown = 200;

    public float m_TimeSpeedUp = 1;

    float delta = 0;

    int m_CurrentSlotImage = -1;

    public Button m_ButtonSpin;
    public Button m_ButtonSpinAd;
    public Button m_ButtonStop;
    public Button m_ButtonClose;
    
    /// <summary>
    /// Tint applied to the wheel while it is idle or free spins are exhausted; white marks it as
    /// active.
    /// </summary>
    public Color m_FadeColor;

    public Sprite[] m_PrizeSprite;
    public Image m_PrizeImage;
    public Text m_PrizeText;
    public Text m_CounterText;
    public Text m_TimerText;

    private float[] m_Percentage = { 20, 10, 12.5f, 20, 5, 5, 15, 12.5f };

    bool isStop = false;

    int m_SpinButtonState = -1;

    /// <summary>
    /// Paired arrays: index i of m_LightImage is the unlit bulb and index i of m_LightOnImage the
    /// lit one, so both need the same length, and SwitchLight needs at least four lit entries.
    /// </summary>
    public Image[] m_LightImage;
    public Image[] m_LightOnImage;

    /// <summary>
    /// Blink state: isLightOn enables blinking in Update, lastTimeLightSwitch stamps the last
    /// toggle and lightState picks which bulb pair is lit.
    /// </summary>
    bool isLightOn = false;
    float lastTimeLightSwitch = 0;
    int lightState = 0;

    public Text m_TodayAdLeftText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Toggles the bulbs at most once every 0.2 s while the wheel turns, so the blink rate
        // follows real time rather than frame count.
        if (isLightOn && Time.time - lastTimeLightSwitch > 0.2f)
        {
            SwitchLight();
            lastTimeLightSwitch = Time.time;
        }

        // Checked every frame so the ad-spin button follows ad availability and the daily count as
        // they change.
        if (AdsManager.Instance.IsRewardAdReady()
            && PlayerProfile.Instance.GetDailyAdSpinned() < Singleton<VelsazoLib>.Instance.adsConfig.maxDailySpin)
        {
            m_ButtonSpinAd.interactable = true;
        }
        else
        {
            m_ButtonSpinAd.interactable = false;
        }

        // Shows the remaining ad spins; for example, a limit of 5 with 2 used displays "Today
        // left: 3".
        m_TodayAdLeftText.text = "Today left: " + (Singleton<VelsazoLib>.Instance.adsConfig.maxDailySpin - PlayerProfile.Instance.GetDailyAdSpinned());
        m_TimerText.text = PlayerProfile.Instance.GetTimeToNextFreeSpin();
    }

    public void Refresh()
    {
        // Hides the previous prize label so the popup opens without an old result.
        m_PrizeText.gameObject.SetActive(false);

        RefreshCircleColor();
        RefreshTextTimer();
        RefreshSpinButtonState();

        // Puts every bulb back to its unlit image.
        for (int i = 0; i < m_LightImage.Length; i++)
        {
            m_LightImage[i].gameObject.SetActive(true);
            m_LightOnImage[i].gameObject.SetActive(false);
        }
    }

    private void RefreshCircleColor()
    {
        int freeSpin = PlayerProfile.Instance.GetFreeSpin();

        // Zero free spins dims the wheel to show that only an ad spin is available.
        if (freeSpin == 0)
        {
            m_SpinnerImage.color = m_FadeColor;
            m_CenterImage.color = m_FadeColor;
        }
        else
        {
            m_SpinnerImage.color = Color.white;
            m_CenterImage.color = Color.white;
        }
    }

    private void RefreshTextTimer()
    {
        int freeSpin = PlayerProfile.Instance.GetFreeSpin();

        // The countdown to the next free spin is shown only while none are left.
        if (freeSpin == 0)
        {
            m_CounterText.gameObject.SetActive(true);
            m_TimerText.gameObject.SetActive(true);
        }
        else
        {
            m_CounterText.gameObject.SetActive(false);
            m_TimerText.gameObject.SetActive(false);
        }
    }

    public void RefreshSpinButtonState()
    {
        m_ButtonStop.gameObject.SetActive(false);

        int freeSpin = PlayerProfile.Instance.GetFreeSpin();
        int currentSpinState = 0;
        // More than zero free spins selects the free spin button (state 1); otherwise the ad spin
        // button is used (state 2).
        if (freeSpin > 0)
        {
            currentSpinState = 1;
        }
        else
        {
            currentSpinState = 2;
        }

        if (currentSpinState == 1)
        {
            // The unused button is deactivated outright rather than tweened, so it cannot linger
            // behind the chosen one.
            ShowButton(m_ButtonSpin);
            m_ButtonSpinAd.gameObject.SetActive(false);
        }
        else
        {
            m_ButtonSpin.gameObject.SetActive(false);
            ShowButton(m_ButtonSpinAd);
        }
    }

    /// <summary>
    /// Starts a free spin: records quest progress, hides the spin and close buttons, undims the
    /// wheel if a previous prize is showing, and spends one free spin before the coroutine runs.
    /// </summary>
    public void OnSpin()
    {
        PlayerProfile.Instance.questManager.OnUseDailySpin();
        SoundManager.Instance.PlayButtonClick();
        HideButton(m_ButtonSpin);
        HideButton(m_ButtonClose);

        if (m_PrizeText.gameObject.activeInHierarchy)
        {
            FadeOutColor();
            m_PrizeText.gameObject.SetActive(false);
        }

        PlayerProfile.Instance.ConsumeFreeSpin();

        StartCoroutine(coSpin());
    }

    public void OnClose()
    {
        SoundManager.Instance.PlayButtonClick();
        GetComponent<UIPopup>().Hide();
    }

    /// <summary>
    /// Spin coroutine: spins up until OnStop sets isStop, slows down until velocity falls below
    /// 0.1, then reads the resting angle to choose the prize.
    /// </summary>
    IEnumerator coSpin()
    {
        yield return Yielders.EndOfFrame;

        isStop = false;

        LightOn();

        // Close stays non-interactable until the prize is paid; ShowButton at the end re-enables
        // it.
        m_ButtonClose.interactable = false;

        int target = -1;

        while (target == -1)
        {
            float random = UnityEngine.Random.Range(0, 100);

            float count = 0;
            for (int i = 0; i < m_Percentage.Length; i++)
            {
                count += m_Percentage[i];
                if (random <= count)
                {
                    target = i;
                    break;
                }
            }
        }

        float minAngle = (8 - target - 1) * 45;
        float maxAngle = (8 - target) * 45;
        float x = UnityEngine.Random.Range(minAngle, maxAngle) - 58 - delta;

        float velocity = 0;
        float time = 0;

        RectTransform r = m_SpinnerImage.rectTransform;

        // Subtracting from the Euler z angle turns the wheel clockwise, while velocity grows by
        // m_AccelerationUp per second up to m_MaxVelocity.
        while (!isStop)
        {
            time += Time.deltaTime;

            Vector3 angle = r.localRotation.eulerAngles;
            delta += Time.deltaTime * velocity;
            angle.z -= Time.deltaTime * velocity;
            

            velocity += Time.deltaTime * m_AccelerationUp;

            if (velocity > m_MaxVelocity)
            {
                velocity = m_MaxVelocity;

                // The activeInHierarchy check shows the stop button once instead of restarting its
                // scale tween on every frame at top speed.
                if (!m_ButtonStop.gameObject.activeInHierarchy)
                {
                    ShowButton(m_ButtonStop);
                }
            }

            r.localRotation = Quaternion.Euler(angle);

            yield return Yielders.EndOfFrame;
        }

        // Random.Range with int arguments excludes the upper bound, so braking falls between 200
        // and 249, which varies where the wheel lands.
        m_AccelerationDown = 200 + UnityEngine.Random.Range(0, 50);

        while (velocity >= 0.1f)
        {
            Vector3 angle = r.localRotation.eulerAngles;
            angle.z -= Time.deltaTime * velocity;
            delta += Time.deltaTime * velocity;

            // Above 50 deg/s the wheel brakes linearly; below that it loses 5% per frame. From 400
            // at a braking rate of 200 it takes 1.75 s to reach 50, then about 122 frames to drop
            // under 0.1.
            if (velocity > 50)
            {
                velocity -= Time.deltaTime * m_AccelerationDown;
            }
            else
            {
                velocity *= 0.95f;
            }
            
            r.localRotation = Quaternion.Euler(angle);

            yield return Yielders.EndOfFrame;
        }

        LightOff();
        
        // eulerAngles.z is normally already in [0, 360); these loops keep any other value in that
        // range before it is mapped to a slot.
        float fangle = r.localRotation.eulerAngles.z;

        while (fangle < 0)
        {
            fangle += 360;
        }
        while (fangle > 360)
        {
            fangle -= 360;
        }

        // Each 45 degree sector is one slot from 0 to 7; for example, a resting angle of 100 gives
        // slot 2, which pays 2 hints.
        int slot = Mathf.FloorToInt(fangle / 45);
        Debug.Log(fangle);
        Debug.Log(slot);


        // In ShowPrize, type 0 means coins and type 1 means hints; the type also indexes
        // m_PrizeSprite.
        switch (slot)
        {
            // 5 coin
            case 0:
                ShowPrize(0, 5);
                break;
            // 20 coin
            case 1:
                ShowPrize(0, 20);
                break;
            // 2 hint
            case 2:
                ShowPrize(1, 2);
                break;
            // 10 coin
            case 3:
                ShowPrize(0, 10);
                break;
            // 50 coin
            case 4:
                ShowPrize(0, 50);
                break;
            // 20 coin
            case 5:
                ShowPrize(0, 20);
                break;
            // 1 hint
            case 6:
                ShowPrize(1, 1);
                break;
            // 30 coin
            case 7:
                ShowPrize(0, 30);
                break;

        }

        SoundManager.Instance.PlaySpinCollectSound();

        // Dims the wheel again and restores the button layout and timer for the new free-spin
        // count.
        FadeInColor();
        ShowButton(m_ButtonClose);
        RefreshSpinButtonState();
        RefreshTextTimer();
    }

    /// <summary>
    /// Callback after a rewarded ad: counts the daily ad spin and quest progress, undims the wheel,
    /// hides the ad and close buttons and the timer texts, then spins without touching the free
    /// allowance.
    /// </summary>
    public void OnAdWatched()
    {
        PlayerProfile.Instance.IncreaseDailyAdSpinned();
        PlayerProfile.Instance.questManager.OnUseDailySpin();
        FadeOutColor();
        HideButton(m_ButtonSpinAd);
        HideButton(m_ButtonClose);

        m_CounterText.gameObject.SetActive(false);
        m_TimerText.gameObject.SetActive(false);

        if (m_PrizeText.gameObject.activeInHierarchy)
        {
            m_PrizeText.gameObject.SetActive(false);
        }

        StartCoroutine(coSpin());
    }

    public void OnWatchAdsForSpin()
    {
        SoundManager.Instance.PlayButtonClick();

        // Only mobile builds show a real ad; on other platforms the spin is granted at once.
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // OnAdWatched is passed as the completion callback, so the spin starts only when the
            // ad manager invokes it.
            AdsManager.Instance.ShowRewardedVideo(OnAdWatched);

            AnalyticsManager.LogEventWatchRewardedAds(RewardedAdsPlacement.SPIN);

        }
        else
        {
            OnAdWatched();
        }
    }

    /// <summary>
    /// Ends the spin-up loop; coSpin sees isStop on its next frame and starts braking.
    /// </summary>
    public void OnStop()
    {
        SoundManager.Instance.PlayButtonClick();
        isStop = true;
        HideButton(m_ButtonStop);
    }

    /// <summary>
    /// The button stays active but shrinks to zero over 0.2 s; interactable is cleared first so it
    /// cannot be pressed while shrinking.
    /// </summary>
    public void HideButton(Button button)
    {
        button.interactable = false;

        LeanTween.scale(button.gameObject, Vector3.zero, 0.2f);
    }

    /// <summary>
    /// Activates the button before tweening, because a deactivated button would stay invisible
    /// after scaling.
    /// </summary>
    public void ShowButton(Button button)
    {
        button.gameObject.SetActive(true);
        button.interactable = true;
        LeanTween.scale(button.gameObject, Vector3.one, 0.2f);
    }

    /// <summary>
    /// Tweens the wheel from white to m_FadeColor over 0.2 s to dim it; FadeOutColor does the
    /// reverse.
    /// </summary>
    public void FadeInColor()
    {
        LeanTween.value(gameObject, Color.white, m_FadeColor, 0.2f).setOnUpdate((Color value) =>
        {
            m_SpinnerImage.color = value;
            m_CenterImage.color = value;
        });
    }

    public void FadeOutColor()
    {
        LeanTween.value(gameObject, m_FadeColor, Color.white, 0.2f).setOnUpdate((Color value) =>
        {
            m_SpinnerImage.color = value;
            m_CenterImage.color = value;
        });
    }

    /// <summary>
    /// The reward is applied only when the 0.5 s label tween completes: coins through the
    /// flying-coin animation, hints directly to the profile.
    /// </summary>
    public void ShowPrize(int type, int amount)
    {
        m_PrizeText.gameObject.SetActive(true);
        m_PrizeText.text = "You've earned " + amount;
        m_PrizeImage.sprite = m_PrizeSprite[type];

        LeanTween.scale(m_PrizeText.gameObject, Vector3.one, 0.5f).setOnComplete(() => {
            if (type == 0)
            {
                UIManager.Instance.ShowFlyingCoin(m_PrizeImage.transform.position, 1, 5, amount, true);
            }
            else if (type == 1)
            {
                PlayerProfile.Instance.AddHint(amount);
            }
        });
    }

    /// <summary>
    /// With lightState at 1, the first SwitchLight lights bulbs 0 and 2.
    /// </summary>
    void LightOn()
    {
        isLightOn = true;
        lightState = 1;
        lastTimeLightSwitch = Time.time;
    }

    void LightOff()
    {
        isLightOn = false;

        for (int i = 0; i < m_LightImage.Length; i++)
        {
            m_LightImage[i].gameObject.SetActive(true);
            m_LightOnImage[i].gameObject.SetActive(false);
        }
    }

    void SwitchLight()
    {
        // Flips between 0 and 1, alternating the lit pair 0 and 2 with the pair 1 and 3.
        lightState = 1 - lightState;
        if (lightState == 0)
        {
            m_LightOnImage[0].gameObject.SetActive(true);
            m_LightOnImage[2].gameObject.SetActive(true);
            m_LightOnImage[1].gameObject.SetActive(false);
            m_LightOnImage[3].gameObject.SetActive(false);
        }
        else
        {
            m_LightOnImage[0].gameObject.SetActive(false);
            m_LightOnImage[2].gameObject.SetActive(false);
            m_LightOnImage[1].gameObject.SetActive(true);
            m_LightOnImage[3].gameObject.SetActive(true);
        }
    }
}
