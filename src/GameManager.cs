/*
 * Runs one play session of a word game: it builds a normal or cross level from the bowl of letters
 * and the target box, sends each picked word through the target box, and responds with sounds,
 * notifications and saved progress. Progress for the furthest level reached is kept in
 * m_CurrentLevelInfo, read as JSON from the player profile in Start and written back after each
 * change, so LoadLevel can restore opened and hidden words. Completion is checked one second after
 * each pick or hint. A finished normal level advances saved progress and shows results, while a
 * finished cross level steps the bake-off manager and either loads the next level or leaves. Start
 * must run before LoadLevel, because it prepares the pools, the dictionary and the saved record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>{
    public int m_Pack = 0;
    public int m_Level = 0;

    private LevelInfo m_LevelInfo;
    private LevelInfoCross m_LevelInfoCross;
   
    /// <summary>
    /// Word list loaded in Start; IsHiddenWord checks picked strings against it.
    /// </summary>
    private Dictionary m_Dict = new Dictionary();
  
    public Text m_LevelText;

    public GameObject m_Background;

    public TargetBox m_TargetBox;   

    //Prefab section
    public GameObject m_LetterPrefab;
    public GameObject m_LetterFramePrefab;
    public GameObject m_UILetterPrefab;
    public GameObject m_TargetWordPrefab;
    public GameObject m_RewardCoin;
    public GameObject m_NotificationPrefab;
    public GameObject m_OpenLetterEffectPrefab;
    public GameObject m_CheeringPrefab;

    /// <summary>
    /// Progress record for the furthest level reached, holding package and level indices, opened
    /// words, collected hidden words and hints; stays null until Start loads it.
    /// </summary>
    private CurrentLevelInfo m_CurrentLevelInfo = null;

    private bool m_LevelCompleted = false;//check level completed
    private bool m_LevelLoaded = false; //check level loaded
    private bool m_IsPlaying = false;

    /// <summary>
    /// Hidden words found in the level now loaded. It is cleared on every load and refilled only
    /// when the loaded level is the saved one, so replays of older levels start empty.
    /// </summary>
    private List<string> m_CollectedHiddenWord = new List<string>();

    public Transform m_AnchorTop;
    public Transform m_AnchorMid;
    public Transform m_AnchorBottom;
   

    /// <summary>
    /// Set by LoadLevel: true when the loaded level is the saved one or ahead of it, false when an
    /// earlier level is replayed.
    /// </summary>
    public bool newLevel = false;

    /// <summary>
    /// Half the visible world size of the main orthographic camera, set in Start; e.g. size 9.6 on
    /// a 1080x1920 screen gives half height 9.6 and half width 9.6*1080/1920 = 5.4.
    /// </summary>
    public float m_HalfWidth;
    public float m_HalfHeight;

    bool m_IsMoving = false;

    /// <summary>
    /// Selects the completion and hint path; set by LoadLevel or LoadCrossLevel.
    /// </summary>
    private LevelType m_LevelType = LevelType.NORMAL;

    public Bowl m_Bowl;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        // With multi-touch off, only one touch is reported at a time.
        Input.multiTouchEnabled = false;
    }

    // Use this for initialization
    void Start (){        
        // Pools are filled before any level spawns letters or words from them.
        LoadPrefab();
        m_HalfHeight = Camera.main.orthographicSize;
        m_HalfWidth = m_HalfHeight * ((float)Screen.width / Screen.height);

        m_Dict.Load();

        // Saved progress must exist before LoadLevel compares against it.
        LoadCurrentLevelInfo();
        // When the bake-off timer runs out, play stops through OnBakeOffTimeUp.
        EventManager.StartListening("BakeOffTimeUp", OnBakeOffTimeUp);
    }


    public CurrentLevelInfo GetCurrentLevelInfo()
    {
        return m_CurrentLevelInfo;
    }
    void LoadCurrentLevelInfo()
    {
        string values = Singleton<PlayerProfile>.Instance.GetCurrentLevelInfo();

        // An empty or missing string means nothing was saved yet, so a fresh record starting at
        // package 0, level 0 is created.
        if(!string.IsNullOrEmpty(values))
        {
            m_CurrentLevelInfo = LitJson.JsonMapper.ToObject<CurrentLevelInfo>(values);
        }
        else
        {
            m_CurrentLevelInfo = new CurrentLevelInfo();
            m_CurrentLevelInfo.package = 0;
            m_CurrentLevelInfo.level = 0;
        }
    }
   
    // Update is called once per frame
    void Update (){
        if (Input.GetMouseButtonDown(0))
        {
            // Clicks that land on UI elements are ignored.
            if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }

        if(m_IsMoving)
        {
           
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (m_IsMoving)
            {               
            }
        }

        if(Input.GetKeyDown(KeyCode.F))//test : finish level
        {
            if(m_LevelType == LevelType.NORMAL)
                StartCoroutine(OnLevelCompleted());
            else
                StartCoroutine(OnLevelCompletedCross());
        }
    }

    public void PrepareToPlay()
    {
        m_Background.SetActive(true);
        m_Bowl.gameObject.SetActive(true);
        SoundManager.Instance.PlayInGameBG();
    }

    public void ClearToBack()
    {
        // Hides the play area, then clears the board through ReleaseLevel.
        m_Background.SetActive(false);
        m_Bowl.gameObject.SetActive(false);
        ReleaseLevel();
    }
    public void LoadLevel(int pack, int level) {
        m_LevelCompleted = false;
        m_IsPlaying = true;

        // The label shows the package name and a 1-based level number, e.g. pack index 2 with
        // level index 4 shows the name followed by -5.
        m_LevelText.text = Singleton<GameConfig>.Instance.GetPackageInfo(pack).name + "-" + (level + 1);
        m_LevelText.gameObject.SetActive(true);

        m_Pack = pack;
        m_Level = level;       

        m_LevelType = LevelType.NORMAL;

        m_LevelInfo = LevelInfo.GetLevelInfo(pack, level);
        // The bowl keeps its current scene position and a fixed radius of 2.6.
        m_Bowl.InitBowl(CalculateBowlPosition(), CalculateBowlRadius(), m_LevelInfo.letters);
        m_TargetBox.InitTargetBox(m_LevelInfo.answers, m_LevelInfo.keyword, m_LevelInfo.specialKeyword, m_LevelInfo.complimentKeyword);

        m_CollectedHiddenWord.Clear();
       
        AnalyticsManager.LogEventPlayLevelCross(pack, level);        

        //apply current

        if(m_CurrentLevelInfo.package == m_Pack && m_CurrentLevelInfo.level == m_Level)
        {
            // Loaded level is the saved one: its saved words are reopened and its hidden words
            // restored, so play resumes where it stopped.
            newLevel = true;            
            for (int i = 0; i < m_CurrentLevelInfo.openedWord.Count; i++)
            {
                m_TargetBox.OpenWord(m_CurrentLevelInfo.openedWord[i]);
            }
            for(int i = 0; i < m_CurrentLevelInfo.collectedHidden.Count; i++)
            {
                m_CollectedHiddenWord.Add(m_CurrentLevelInfo.collectedHidden[i]);
            }
        }
        else if (m_CurrentLevelInfo.package < m_Pack || (m_CurrentLevelInfo.package == m_Pack && m_CurrentLevelInfo.level < m_Level))
        {
            // Loaded level is ahead of saved progress, e.g. saved 1-3 with 1-4 or 2-0 loaded. It
            // becomes the saved level, and its cleared progress is stored at once.
            newLevel = true;
            m_CurrentLevelInfo.package = m_Pack;
            m_CurrentLevelInfo.level = m_Level;
            m_CurrentLevelInfo.openedWord.Clear();
            m_CurrentLevelInfo.collectedHidden.Clear();
            m_CurrentLevelInfo.m_Hinted.Clear();
            SaveCurrentLevel();
        }
        else
        {
            // Replaying an earlier level leaves saved progress untouched, and words found here are
            // not saved.
            newLevel = false;
        }
        // The first tutorial step appears only on the very first level, until that step is
        // completed.
        if (pack == 0 && level == 0 && !Singleton<UITutorial>.Instance.IsStepCompleted(1))
        {
            Singleton<UITutorial>.Instance.ShowTutorial(1);
        }


        m_LevelLoaded = true;
    }



    /// <summary>
    /// Sets up a bake-off cross level much like LoadLevel, but the level label stays hidden and
    /// saved progress is neither read nor written.
    /// </summary>
    public void LoadCrossLevel(int pack, int level)
    {
        m_LevelCompleted = false;
        m_IsPlaying = true;

        m_LevelText.text = Singleton<GameConfig>.Instance.GetPackageInfo(pack).name + "-" + (level + 1);
        m_LevelText.gameObject.SetActive(false);

        m_Pack = pack;
        m_Level = level;        

        m_LevelType = LevelType.CROSS;

        m_LevelInfoCross = LevelInfoCross.GetLevelInfo(pack, level);
        m_Bowl.InitBowl(CalculateBowlPosition(), CalculateBowlRadius(), m_LevelInfoCross.letters);
        m_TargetBox.InitTargetBoxCross(m_LevelInfoCross.width, m_LevelInfoCross.height, m_LevelInfoCross.words, m_LevelInfoCross.answers);

        m_CollectedHiddenWord.Clear();
        AnalyticsManager.LogEventPlayLevelCross(pack, level);

        m_LevelLoaded = true;
    }

    public void LoadCurrentLevel()
    {
        LoadLevel(m_CurrentLevelInfo.package, m_CurrentLevelInfo.level);
    }

   

    private float CalculateBowlRadius()
    {
        return 2.6f;
    }

    private Vector3 CalculateBowlPosition()
    {
        return m_Bowl.transform.position;
    }

   

    /// <summary>
    /// The target box classifies the word. A delayed completion check is then scheduled, feedback
    /// is given by status, and the status is returned.
    /// </summary>
    public WordStatus OnWordPicked(string s)
    {
        WordStatus status = m_TargetBox.OnWordPicked(s);       

        // check if level completed
        if (m_TargetBox.GetNumberWordsNotCompleted() == 1 && m_LevelType == LevelType.NORMAL)
        {
            // Reached when the target box reports one word still uncompleted after this pick; a
            // right new word here gets the cheer sound.
            if(status == WordStatus.RIGHT_NEW)
            {
                SoundManager.Instance.PlayYeah();
            }

            // IsCompleted and m_LevelCompleted are read again after the delay, and
            // OnLevelCompleted sets the flag before yielding, so later queued checks skip it.
            StartCoroutine(DoAfterSeconds(1f, () => {
                if (m_TargetBox.IsCompleted() && !m_LevelCompleted)
                {

                    StartCoroutine(OnLevelCompleted());
                }
            }));
            
                
        }else if(m_LevelType == LevelType.CROSS)
        {
            // Cross levels are checked after every pick. m_IsPlaying is also required, so a
            // bake-off that timed out during the delay is not advanced.
            StartCoroutine(DoAfterSeconds(1f, () => {
                if (m_TargetBox.IsCompleted() && !m_LevelCompleted && m_IsPlaying)
                {
                    StartCoroutine(OnLevelCompletedCross());
                }
            }));

        }

        // ui feedback
        switch (status)
        {
            case WordStatus.HIDDEN_NEW:
                SoundManager.Instance.PlayHiddenWord();
                // The word is always recorded for this session, but it is counted in the profile
                // and saved only on the saved level.
                m_CollectedHiddenWord.Add(s);
                //show ui
                if (IsCurrentLevel())
                {
                    Singleton<UIManager>.Instance.ShowNotification("You've found a hidden word.");
                    Singleton<PlayerProfile>.Instance.AddHiddenWord(1);
                    m_CurrentLevelInfo.collectedHidden.Add(s);
                    SaveCurrentLevel();
                }
                break;
            case WordStatus.HIDDEN_OLD:
                if (IsCurrentLevel())
                {
                    Singleton<UIManager>.Instance.ShowNotification("You already found this hidden word.");
                }
                break;
            case WordStatus.RIGHT_NEW:
                SoundManager.Instance.PlayMatchRight();
                if (IsCurrentLevel())
                {
                    m_CurrentLevelInfo.openedWord.Add(s);
                    SaveCurrentLevel();
                    // Random.Range with int bounds returns 0, 1 or 2, so the cheering text shows
                    // for about one new word in three.
                    if (Random.Range(0, 3) == 0)
                    {
                        Singleton<UIManager>.Instance.ShowRandomCheeringText();
                    }                    
                }
                if(m_LevelType == LevelType.CROSS)
                {
                    // Each new word opened in a cross level is reported to the bake-off manager,
                    // even outside the saved level.
                    Singleton<PlayerProfile>.Instance.bakeOffManager.OnWordOpened();
                }
                break;
            case WordStatus.RIGHT_OLD:
                Singleton<UIManager>.Instance.ShowNotification("You already found this word.");
                break;

            case WordStatus.WRONG:
                SoundManager.Instance.PlayMatchWrong();
                break;
        }
        return status;
    }
    //shuffle all letters inside bowl
    public void Shuffle()
    {    
        m_Bowl.Shuffle();
    }   

    public void LoadNextLevel()
    {
        m_Level++;
        // After a package's last level, play rolls over to the next package; e.g. with 20 levels,
        // index 19 moves to level 0 of pack+1.
        if (m_Level >= Singleton<GameConfig>.Instance.GetPackageInfo(m_Pack).totalLevels)
        {
            m_Level = 0;
            m_Pack++;
        }
        LoadLevel(m_Pack, m_Level);
    }

    public void SetCurrentLevelToNextLevel()
    {
        // The package comes from the loaded pack, while the level increments the saved value; the
        // rollover works as in LoadNextLevel.
        m_CurrentLevelInfo.package = m_Pack;
        m_CurrentLevelInfo.level++;
        if(m_CurrentLevelInfo.level >= Singleton<GameConfig>.Instance.GetPackageInfo(m_CurrentLevelInfo.package).totalLevels)
        {
            m_CurrentLevelInfo.level = 0;
            m_CurrentLevelInfo.package++;
        }

        // Word lists are cleared so the next level starts with no progress.
        m_CurrentLevelInfo.openedWord.Clear();
        m_CurrentLevelInfo.collectedHidden.Clear();
        m_CurrentLevelInfo.m_Hinted.Clear();

        SaveCurrentLevel();
    }
    IEnumerator OnLevelCompleted()
    {
        // Saved progress moves on only when the completed level is the saved one; replaying older
        // levels does not advance it.
        if (m_CurrentLevelInfo.package == m_Pack && m_CurrentLevelInfo.level == m_Level)
        {
            SetCurrentLevelToNextLevel();
        }
        m_LevelCompleted = true;

        // Baking points granted are the star value configured for this package.
        Singleton<PlayerProfile>.Instance.questManager.OnCollectBakingPoint(Singleton<GameConfig>.Instance.GetLevelStarByPackageID(m_Pack));
        Singleton<PlayerProfile>.Instance.OnLevelComplete(m_Pack, m_Level);

        // Results appear one frame after completion is recorded.
        yield return null;
        Singleton<UIManager>.Instance.ShowResult();
    }

    public void OnBakeOffTimeUp()
    {
        // Delayed completion checks in cross mode require m_IsPlaying, so clearing it stops them.
        m_IsPlaying = false;
        Singleton<UIManager>.Instance.OnBackFromBakeOff();
    }

    IEnumerator OnLevelCompletedCross()
    {
        m_LevelCompleted = true;

        // The bake-off manager advances first, then decides whether the run is over or which pack
        // and level come next.
        Singleton<PlayerProfile>.Instance.bakeOffManager.Next();

        if(Singleton<PlayerProfile>.Instance.bakeOffManager.IsFinished())
        {
            Singleton<UIManager>.Instance.OnBackFromBakeOff();
        }
        else
        {
            // The old board is released before the next cross level is built into the same bowl
            // and target box.
            ReleaseLevel();
            LoadCrossLevel(Singleton<PlayerProfile>.Instance.bakeOffManager.GetCurrentPlayPack(), Singleton<PlayerProfile>.Instance.bakeOffManager.GetCurrentPlayLevel());
        }

        yield return null;
    }

    IEnumerator DoAfterSeconds(float secs, System.Action action)
    {
        // Waits secs through Yielders before running action.
        yield return Yielders.Get(secs);
        action();
    }

    public void ReleaseLevel()
    {
        m_TargetBox.Release();
        m_Bowl.Release();
    }

    /// <summary>
    /// Counts hint use and returns the target box's hint result. The completion check is scheduled
    /// first but runs a second later, so it covers a hint that opens the last word.
    /// </summary>
    public bool OnHint()
    {
        Singleton<PlayerProfile>.Instance.questManager.OnUseHint();
        StartCoroutine(DoAfterSeconds(1f, () => {
            if (m_TargetBox.IsCompleted() && !m_LevelCompleted && m_IsPlaying)
            {
                if (m_LevelType == LevelType.NORMAL)
                {
                    StartCoroutine(OnLevelCompleted());
                }
                else
                {
                    StartCoroutine(OnLevelCompletedCross());
                }                
            }
        }));

        if (m_LevelType == LevelType.NORMAL)
        {
            return m_TargetBox.OnHint();
        }else
        {
            return m_TargetBox.OnHintCross();
        }        
    }

    public void OnRestart()
    {

    }

    public void LoadPrefab()
    {
        // Each prefab is preloaded with a fixed count under a name, e.g. 20 letter frames and 20
        // target words.
        SimplePool.Preload(m_LetterPrefab, 10, "Letter");
        SimplePool.Preload(m_LetterFramePrefab, 20, "Letter_Frame");
        SimplePool.Preload(m_UILetterPrefab, 10, "UILetter");
        SimplePool.Preload(m_TargetWordPrefab, 20, "TargetWord");
        SimplePool.Preload(m_RewardCoin, 20, "Reward");
        SimplePool.Preload(m_NotificationPrefab, 5, "Notification");
        SimplePool.Preload(m_OpenLetterEffectPrefab, 10, "OpenLetterEffect");
        SimplePool.Preload(m_CheeringPrefab, 5, "CheeringText");
    }
    public void ScaleBackground()        
    {
        // Scale is the camera half height over 9.6, so a half height of 9.6 keeps scale 1 and 12
        // gives 1.25.
        float BackgroundScale = m_HalfHeight/ 9.6f;
        m_Background.transform.localScale = new Vector3(BackgroundScale, BackgroundScale, 1f);
    }

    public bool IsHiddenWord(string s)
    {
        return m_Dict.IsWordInDict(s);
    }

    public bool IsHiddenWordCollected(string s)
    {
        return m_CollectedHiddenWord.Contains(s);
    }

    bool IsCurrentLevel()
    {
        // True when the loaded level matches saved progress; every progress save in OnWordPicked
        // depends on this.
        return m_Pack == m_CurrentLevelInfo.package && m_Level == m_CurrentLevelInfo.level;
    }

    void SaveCurrentLevel()
    {
        // The whole record is serialized to JSON and stored in the profile on each change.
        Singleton<PlayerProfile>.Instance.SetCurrentLevelInfo(LitJson.JsonMapper.ToJson(m_CurrentLevelInfo));
    }

    public bool IsPlaying()
    {
        return m_IsPlaying;
    }
}
