/*
 * Drives the game's screen changes. Each navigation method (OnPlay, OnHome, OnPackageSelect and
 * the like) calls FadeIn, which spins and shrinks a mask. Inside FadeIn's completion callback it
 * swaps panels and loads or releases the GameManager level, then calls FadeOut to grow the mask
 * back. Popup helpers just activate a panel, sometimes after refreshing it. Pooled objects from
 * SimplePool carry notifications, cheering images and reward coins, and coroutines time their
 * removal or coin payout. Ad loading and banner height are tied in through EventManager events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds scene-assigned references to the panels it toggles; the methods use them without null
/// checks, so each one has to be set in the scene.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public UIMainMenu m_MainMenu;
    public UIPackageSelect m_PackageSelect;
    public UILevelSelect m_LevelSelect;
    public UIPanelResult m_LevelResult;
    public UIIngame m_Ingame;
    /// <summary>
    /// Both menus share the UIPanelPause type; OnIngamePause opens the first and ShowSetting the
    /// second.
    /// </summary>
    public UIPanelPause m_PauseMenu, m_SettingMenu;
    public UICoinBar m_CoinBar;
    public UIStarBar m_StarBar;
    public UIStore m_Store;
    public UISpinner m_DailySpin;
    public UIDailyReward m_DailyGift;
    public UIRate m_Rate;
    public UIHiddenWord m_HiddenWord;
    public UIQuest m_Quests;
    public UIChallenge m_Challenge;
    public UIBakeOff m_BakeOff;
    public UIBakeOffTimer m_BakeOffTimer;
    public UIStarterPack m_StarterPack;

    /// <summary>
    /// Read only by IsThereAnyPopupActive.
    /// </summary>
    public GameObject m_AdsLoading;

    /// <summary>
    /// FadeIn and FadeOut tween this mask's scale between (32, 32, 1) and zero.
    /// </summary>
    public GameObject m_Mask;

    public GameObject m_LoadingObject;

    public CanvasScaler m_UICanvas1;
    public CanvasScaler m_UICanvas2;

    public GameObject m_MainMenuBackground;

    /// <summary>
    /// Needs at least one sprite: with an empty array Random.Range(0, 0) returns 0 and indexing
    /// throws.
    /// </summary>
    public Sprite[] m_CheeringSprite;

    public RectTransform m_AnchorTop, m_AnchorMiddle, m_AnchorBottom;

    /// <summary>
    /// Set by SetBannerSize, in canvas units.
    /// </summary>
    public float m_BannerHeight;

    private float targetScale = 0.8f;

    /// <summary>
    /// Read by coLoopLevel on each pass, so turning it off ends the loop after the current
    /// 0.2-second wait.
    /// </summary>
    private bool bAutoNext;

    void Awake()
    {
        // When the screen is more than 1.8 times taller than wide (e.g. 1080x2160, ratio 2.0),
        // both scalers match width fully (0) instead of blending toward height.
        if ((float)Screen.height / Screen.width > 1.8f)
        {
            m_UICanvas1.matchWidthOrHeight = 0;
            m_UICanvas2.matchWidthOrHeight = 0;
        }
    }

    public void BuyRemoveAd()
    {
        m_Store.OnBuyRemoveAds();
    }

    // Use this for initialization
    void Start()
    {
        // The loading overlay appears on "ShowAdLoading" and hides on "InterstitialAdClosed";
        // ShowAdLoading also hides it after 5 seconds.
        EventManager.StartListening("ShowAdLoading", ShowAdLoading);
        EventManager.StartListening("InterstitialAdClosed", HideAdLoading);
    }

    // Update is called once per frame
    void Update()
    {
        // Space turns running levels on and off: while on, a coroutine calls OnNextLevel every 0.2
        // seconds.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            bAutoNext = !bAutoNext;
            if (bAutoNext)
            {
                StartCoroutine(coLoopLevel());
            }
        }
    }

    public void OnPlayBakeOff()
    {
        // Swaps panels the same way as OnPlay, but the level comes from bakeOffManager's current
        // pack and level through LoadCrossLevel, and the bake-off timer starts. All of it runs
        // only after the mask has shrunk.
        FadeIn(() =>
        {
            m_MainMenu.gameObject.SetActive(false);
            m_StarBar.gameObject.SetActive(false);
            m_CoinBar.gameObject.SetActive(true);
            m_CoinBar.Refresh();

            m_MainMenuBackground.gameObject.SetActive(false);

            m_Ingame.gameObject.SetActive(true);
            GameManager.Instance.PrepareToPlay();
            PlayerProfile.Instance.bakeOffManager.Start();
            GameManager.Instance.LoadCrossLevel(PlayerProfile.Instance.bakeOffManager.GetCurrentPlayPack(), PlayerProfile.Instance.bakeOffManager.GetCurrentPlayLevel());

            m_BakeOffTimer.gameObject.SetActive(true);
            m_BakeOffTimer.StartRun();
            FadeOut();
        });
    }

    public void OnPlay()
    {
        FadeIn(() =>
        {
            m_MainMenu.gameObject.SetActive(false);
            m_StarBar.gameObject.SetActive(false);
            m_CoinBar.gameObject.SetActive(true);
            m_CoinBar.Refresh();

            m_MainMenuBackground.gameObject.SetActive(false);

            m_Ingame.gameObject.SetActive(true);
            GameManager.Instance.PrepareToPlay();
            // Plays whichever level GameManager holds as current, unlike OnPlay(group, package,
            // id), which names one.
            GameManager.Instance.LoadCurrentLevel();
            FadeOut();
        });
    }

    public void OnPackageComplete(bool isNew)
    {
        FadeIn(() =>
        {
            m_Ingame.gameObject.SetActive(false);
            m_LevelResult.gameObject.SetActive(false);
            // The finished level is released before package select is shown; the cup is shown only
            // when isNew is true.
            GameManager.Instance.ReleaseLevel();

            m_PackageSelect.gameObject.SetActive(true);
            m_PackageSelect.Refresh();

            // The star bar stays hidden on package select but is refreshed, so it shows current
            // stars once OnBackPackageSelect re-enables it.
            m_StarBar.gameObject.SetActive(false);
            m_StarBar.Refresh();
            if (isNew)
            {
                m_PackageSelect.ShowCup();
            }
            FadeOut();
        });
    }

    public void OnPackageSelect(int id)
    {
        FadeIn(() =>
        {
            m_PackageSelect.gameObject.SetActive(false);
            // The package is set before level select becomes active.
            m_LevelSelect.SetPackage(id);
            m_LevelSelect.gameObject.SetActive(true);

            m_StarBar.gameObject.SetActive(false);
            FadeOut();
        });
    }

    public void OnHome()
    {
        FadeIn(() =>
        {
            m_PauseMenu.gameObject.SetActive(false);

            m_Ingame.gameObject.SetActive(false);
            m_MainMenu.gameObject.SetActive(true);

            m_StarBar.gameObject.SetActive(true);
            // StopAndHide runs on every trip home, so a bake-off timer never keeps running behind
            // the main menu.
            m_BakeOffTimer.StopAndHide();

            m_MainMenuBackground.gameObject.SetActive(true);

            GameManager.Instance.ClearToBack();

            FadeOut();
        });
    }

    public void OnBackLevelSelect()
    {
        FadeIn(() =>
        {
            m_LevelSelect.gameObject.SetActive(false);
            m_PackageSelect.gameObject.SetActive(true);


            m_StarBar.gameObject.SetActive(false);
            m_StarBar.Refresh();
            FadeOut();
        });
    }

    public void ShowHiddenWord()
    {
        m_HiddenWord.Refresh();
        m_HiddenWord.gameObject.SetActive(true);
    }

    public void ShowNotification(string v)
    {
        // The spawn position does not matter: anchoredPosition is set after parenting, and 260 is
        // where UINotificaiton.Show starts its slide.
        var go = SimplePool.Spawn("Notification", new Vector3(1f, 1f, 1f), Quaternion.identity);
        var rect = go.GetComponent<RectTransform>();

        // Parents the object to the second canvas, then resets localScale so the pooled object
        // sits at unit scale inside it.
        rect.SetParent(m_UICanvas2.GetComponent<RectTransform>());
        rect.localScale = Vector3.one;
        rect.anchoredPosition = new Vector2(0, 260);

        go.GetComponent<UINotificaiton>().Show(v);
    }

    public void OnBackPackageSelect()
    {
        FadeIn(() =>
        {
            m_MainMenu.gameObject.SetActive(true);
            m_PackageSelect.gameObject.SetActive(false);

            m_StarBar.gameObject.SetActive(true);
            m_CoinBar.gameObject.SetActive(true);
            m_MainMenuBackground.gameObject.SetActive(true);
            FadeOut();
        });
    }

    public void HideButtonsForFirstTutorial()
    {
        // Finds the child by the name "ButtonAddCoin"; if that child is renamed, Find returns null
        // and this line throws.
        m_CoinBar.transform.Find("ButtonAddCoin").GetComponent<Button>().interactable = false;
        m_Ingame.HideButtonsForFirstTutorial();
    }

    public void OnPlay(int group, int package, int id)
    {
        FadeIn(() =>
        {
            // Loads the level picked on level select: package and id go straight to
            // GameManager.LoadLevel.
            m_LevelSelect.gameObject.SetActive(false);
            m_Ingame.gameObject.SetActive(true);
            GameManager.Instance.PrepareToPlay();
            GameManager.Instance.LoadLevel(package, id);
            FadeOut();
        });
    }

    public void ShowResult()
    {
        m_LevelResult.Refresh();
        m_LevelResult.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs without a fade. coLoopLevel also calls it every 0.2 seconds.
    /// </summary>
    public void OnNextLevel()
    {
        m_LevelResult.gameObject.SetActive(false);
        GameManager.Instance.ReleaseLevel();
        GameManager.Instance.LoadNextLevel();
    }

    public void OnIngamePause()
    {
        m_PauseMenu.gameObject.SetActive(true);
    }

    public void OnBackToLevelSelect()
    {
        FadeIn(() =>
        {
            m_PauseMenu.gameObject.SetActive(false);

            m_Ingame.gameObject.SetActive(false);
            m_LevelSelect.gameObject.SetActive(true);
            // Reopens level select on the pack GameManager was playing.
            m_LevelSelect.SetPackage(GameManager.Instance.m_Pack);

            m_BakeOffTimer.StopAndHide();

            GameManager.Instance.ClearToBack();
            FadeOut();
        });
    }

    public void OnBackFromBakeOff()
    {
        FadeIn(() =>
        {
            m_PauseMenu.gameObject.SetActive(false);

            m_Ingame.gameObject.SetActive(false);
            m_MainMenu.gameObject.SetActive(true);

            m_StarBar.gameObject.SetActive(true);

            m_MainMenuBackground.gameObject.SetActive(true);

            m_BakeOff.gameObject.SetActive(true);
            m_BakeOff.Refresh();
            m_BakeOffTimer.StopAndHide();

            GameManager.Instance.ClearToBack();
            // Shows the interstitial after the level is cleared, before the mask opens again.
            VelsazoLib.Instance.ShowInterstitial(true);
            FadeOut();
        });
    }

    public void ShowShop()
    {
        m_Store.gameObject.SetActive(true);
    }

    public void ShowDailySpinPopup()
    {
        SoundManager.Instance.PlayButtonClick();
        m_DailySpin.Refresh();
        m_DailySpin.gameObject.SetActive(true);
    }

    public void ShowSetting()
    {
        m_SettingMenu.gameObject.SetActive(true);
    }

    IEnumerator coLoopLevel()
    {
        while (bAutoNext)
        {
            OnNextLevel();
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Resets the mask to (32, 32, 1), then over 0.5 s rotates it to -90 degrees on z while
    /// shrinking it to zero. The callback is attached to the scale tween, so screen swaps happen at
    /// the moment the mask reaches zero.
    /// </summary>
    void FadeIn(System.Action callback)
    {
        m_Mask.transform.localScale = new Vector3(32, 32, 1);
        LeanTween.rotate(m_Mask, new Vector3(0, 0, -90), 0.5f).setEase(LeanTweenType.easeOutSine);
        LeanTween.scale(m_Mask, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(callback);
    }

    /// <summary>
    /// Starts the mask at zero and, after a 0.2 s delay, rotates it back to 0 and grows it to 32
    /// over 0.5 s; a whole FadeIn-FadeOut pair takes about 1.2 s.
    /// </summary>
    void FadeOut(System.Action callback = null)
    {
        m_Mask.transform.localScale = new Vector3(0, 0, 1);
        LeanTween.rotate(m_Mask, new Vector3(0, 0, 0), 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0.2f);
        LeanTween.scale(m_Mask, new Vector3(32, 32, 1), 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0.2f).setOnComplete(callback);
    }

    public void ShowRatePopup()
    {
        m_Rate.gameObject.SetActive(true);
    }

    public void ShowAdLoading()
    {
        m_LoadingObject.gameObject.SetActive(true);
        // Hides the overlay after 5 seconds even if no "InterstitialAdClosed" event arrives.
        StartCoroutine(DoAfterSeconds(5, () =>
        {
            HideAdLoading();
        }));
    }

    public void HideAdLoading()
    {
        m_LoadingObject.gameObject.SetActive(false);
    }

    private IEnumerator DoAfterSeconds(float secs, System.Action action)
    {
        // Waits on whatever Yielders.Get returns for secs, then runs action once.
        yield return Yielders.Get(secs);
        action();
    }

    public void ShowFlyingCoin(Vector3 position, float scale, int num, int value, bool playSound = true)
    {
        StartCoroutine(coFlyingCoin(position, scale, num, value, playSound));
    }

    /// <summary>
    /// Spawns num coins 0.2 s apart at position and tweens each for 1 s to the coin bar's
    /// "ImageCoin". Y eases in with a back-swing and x eases quadratically, so the coins travel on
    /// a curve. Each coin credits its share only when it arrives.
    /// </summary>
    IEnumerator coFlyingCoin(Vector3 position, float scale, int num, int value, bool playSound = true)
    {
        if (playSound)
        {
            SoundManager.Instance.PlayGetCoin();
        }
        var targetPos = m_CoinBar.transform.Find("ImageCoin").position;
        // The z value is copied from the target so the coins move in the coin icon's plane.
        position.z = targetPos.z;
        Vector3[] path = new Vector3[5] {
            position,
            position,
            position + new Vector3(0.5f, -0.5f, 0),
            targetPos,
            targetPos
        };
        LTSpline spline = new LTSpline(path);
        // If num is 0 the loop never runs, so nothing is credited and the division below is never
        // reached.
        for (int i = 0; i < num; i++)
        {
            // Spawned at the manager's position, then moved to the start point on the next line.
            var go = SimplePool.Spawn("Reward", transform.position, Quaternion.identity);
            go.transform.localScale = new Vector3(scale, scale, scale);
            go.transform.position = position;
            LeanTween.scale(go, new Vector3(0.8f, 0.8f, 0.8f), 1f);
            LeanTween.moveY(go, targetPos.y, 1f).setEase(LeanTweenType.easeInBack);
            // Splits value evenly and gives the remainder to the last coin: value 10 with num 3
            // gives 3, 3 and 3 + 1 = 4, which totals 10.
            int value_per_coin = value / num;
            if (i == num - 1)
            {
                value_per_coin += (value % num);
            }
            LeanTween.moveX(go, targetPos.x, 1f).setEase(LeanTweenType.easeInQuad).setOnComplete(
            () =>
            {
                SimplePool.Despawn(go);
                PlayerProfile.Instance.AddCoin(value_per_coin);
            });
            yield return new WaitForSeconds(0.2f);
        }
    }

    public void ShowQuestPopup()
    {
        m_Quests.Refresh();
        m_Quests.gameObject.SetActive(true);
    }

    public void ShowDailyGift()
    {
        m_DailyGift.gameObject.SetActive(true);
    }

    public void ShowRandomCheeringText()
    {
        var go = SimplePool.Spawn("CheeringText", new Vector3(1f, 1f, 1f), Quaternion.identity);
        var rect = go.GetComponent<RectTransform>();

        rect.SetParent(m_UICanvas2.GetComponent<RectTransform>());
        rect.localScale = Vector3.one;
        rect.localPosition = new Vector2(0, 72);

        var img = go.GetComponent<Image>();
        // The integer Random.Range excludes its upper bound, so every index is valid.
        img.sprite = m_CheeringSprite[UnityEngine.Random.Range(0, m_CheeringSprite.Length)];

        // The pooled image is returned to the pool after 1 second.
        StartCoroutine(DoAfterSeconds(1.0f, () =>
        {
            SimplePool.Despawn(go);
        }));

    }

    public void SetBannerSize(float bannerSize)
    {
        // Converts the banner's screen pixels to canvas units by the ratio of canvas height to
        // screen height, then adds 1/64 of the canvas height as a margin. Example: a 150 px banner
        // on a 1920 px screen with canvas height 1280 gives 150/1920*1280 = 100, plus 20, so 120.
        m_BannerHeight = bannerSize / Screen.height * gameObject.GetComponent<RectTransform>().sizeDelta.y + 0.015625f * gameObject.GetComponent<RectTransform>().sizeDelta.y;
        m_AnchorBottom.anchoredPosition = new Vector2(0, m_BannerHeight);
        // Fires after m_BannerHeight and the bottom anchor are updated, so listeners see the new
        // value.
        EventManager.TriggerEvent("BannerSizeUpdated");
    }

    public bool IsThereAnyPopupActive()
    {
        // Uses activeInHierarchy, so a panel counts only when it and its parents are active.
        // m_Rate, m_Challenge, m_BakeOff and m_StarterPack are not checked.
        return m_PauseMenu.gameObject.activeInHierarchy ||
        m_SettingMenu.gameObject.activeInHierarchy ||
        m_Store.gameObject.activeInHierarchy ||
        m_DailySpin.gameObject.activeInHierarchy ||
        m_DailyGift.gameObject.activeInHierarchy ||
        m_HiddenWord.gameObject.activeInHierarchy ||
        m_Quests.gameObject.activeInHierarchy ||
        m_LevelResult.gameObject.activeInHierarchy ||
        m_AdsLoading.gameObject.activeInHierarchy;
    }

    public void ShowBakeOff()
    {
        m_BakeOff.gameObject.SetActive(true);
        m_BakeOff.Refresh();
    }

    public void ShowDailyChallenge()
    {
        m_Challenge.gameObject.SetActive(true);
    }

    public void ShowStarterPack()
    {
        m_StarterPack.gameObject.SetActive(true);
    }
}
