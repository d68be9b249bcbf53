/*
 * Keeps one audio component alive across scene loads and plays the game's music and sound effects.
 * Awake stores the component in the static that Instance returns, keeps its GameObject through
 * scene loads and subscribes OnMusicChange to the "MusicChange" event. Background music plays
 * through one AudioSource. Its volume is 0.3 when the profile's music state is 1 and 0 otherwise.
 * Each effect method plays its clip once at the main camera's position, but only when the
 * profile's sound state is 1. Both states are read from PlayerProfile on every call, so a changed
 * setting takes effect at once.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_sInstance = null;

    /// <summary>
    /// Null until some Awake has run. Each Awake overwrites it, so the SoundManager that woke most
    /// recently is the one returned.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            return m_sInstance;
        }
    }

    /// <summary>
    /// PlayInGameBG picks one of these clips at random for the background source.
    /// </summary>
    public AudioClip[] m_PlaySceneBGClips;

    public AudioSource m_PlaySceneBG;

    private float lastDropTime;

    private float lastWrappedTime;

    private float lastTimePlayCandyBlast;

    public AudioClip m_ButtonClick;

    public AudioClip m_SnapToBoard;

    public AudioClip m_ReleaseBlock;

    public AudioClip m_BoardFilled;

    public AudioClip m_StartUp;

    public AudioClip m_SpinCollect;

    public AudioClip m_MatchRight;

    public AudioClip m_MatchWrong;

    public AudioClip m_Shuffle;

    public AudioClip m_Hint;

    public AudioClip m_HiddenWord;

    public AudioClip m_LevelClear;

    public AudioClip m_GetCoin;

    public AudioClip m_Yeah;

    /// <summary>
    /// A state of 1 means on; any other value counts as off.
    /// </summary>
    private bool IsSoundOn
    {
        get
        {
            return Singleton<PlayerProfile>.Instance.GetSoundState() == 1;
        }
    }

    private bool IsMusicOn
    {
        get
        {
            return Singleton<PlayerProfile>.Instance.GetMusicState() == 1;
        }
    }

    private void Awake()
    {
        m_sInstance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
        // Without this subscription, the background volume would only catch up with the music
        // setting the next time PlayInGameBG or OnMusic runs.
        EventManager.StartListening("MusicChange", OnMusicChange);
    }

    public void PlayInGameBG()
    {
        // With music off the clip plays muted, so turning music on later is heard.
        OnMusicChange();
        // Integer Random.Range excludes its upper bound, so index runs from 0 to Length - 1.
        int index = Random.Range(0, m_PlaySceneBGClips.Length);  
        this.m_PlaySceneBG.clip = m_PlaySceneBGClips[index];
        this.m_PlaySceneBG.Play();
    }

    public void OnMusicChange()
    {
       if(IsMusicOn)
       {
           m_PlaySceneBG.volume = 0.3f;
       }
       else
       {
           m_PlaySceneBG.volume = 0;
       }
    }

    public void PlaySpin()
    {
    }

    /// <summary>
    /// Mutes the music whatever the setting is. OnMusic restores 0.3 only when music is enabled, so
    /// an Off/On pair never unmutes music the player turned off.
    /// </summary>
    public void OffMusic()
    {
        this.m_PlaySceneBG.volume = 0;
    }

    public void OnMusic()
    {
        if(IsMusicOn)
        {
            this.m_PlaySceneBG.volume = 0.3f;
        }
    }

    public void PlayButtonClick()
    {
        if(IsSoundOn)
        {
            // PlayClipAtPoint creates a temporary audio source at that position and removes it
            // once the clip ends. Every effect method below works the same way.
            AudioSource.PlayClipAtPoint(m_ButtonClick, Camera.main.transform.position);
        }        
    }

    public void PlaySnapOnBoard()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_SnapToBoard, Camera.main.transform.position);
        }        
    }

    public void PlayReleaseBlock()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_ReleaseBlock, Camera.main.transform.position);
        }        
    }

    public void PlayBoardFulfilled()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_BoardFilled, Camera.main.transform.position);
        }        
    }

    public void PlayStarup()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_StartUp, Camera.main.transform.position);
        }        
    }

    public void PlaySpinCollectSound()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_SpinCollect, Camera.main.transform.position);
        }        
    }

    public void PlayMatchRight()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_MatchRight, Camera.main.transform.position);
        }        
    }

    public void PlayMatchWrong()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_MatchWrong, Camera.main.transform.position);
        }        
    }

    public void PlayHiddenWord()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_HiddenWord, Camera.main.transform.position);
        }        
    }

    public void PlayHint()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_Hint, Camera.main.transform.position);
        }        
    }

    public void PlayShuffle()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_Shuffle, Camera.main.transform.position);
        }       
    }

    public void PlayLevelClear()
    {
        if(IsSoundOn)
        {
            // The third argument is the clip volume: level clear plays at 0.7, while get coin
            // passes 1, the default.
            AudioSource.PlayClipAtPoint(m_LevelClear, Camera.main.transform.position, 0.7f);
        }        
    }

    public void PlayGetCoin()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_GetCoin, Camera.main.transform.position, 1f);
        }        
    }

    public void PlayYeah()
    {
        if(IsSoundOn)
        {
            AudioSource.PlayClipAtPoint(m_Yeah, Camera.main.transform.position);
        }        
    }

    
}
