using UnityEngine;

/// <summary>
/// 声音管理: background music loops on one source, effects play on another. Music sounds only while
/// GlobalVariable.musicStatus is on and effects only while soundStatus is on. Survives scene loads
/// and keeps one copy.
/// </summary>
public class SoundManage : MonoBehaviour {
    public static SoundManage Instance;

    //背景音乐
    public AudioClip lobbyBGM;
    public AudioClip gameBGM;
    //按钮
    public AudioClip btnClick;
    public AudioClip btnBack;
    public AudioClip noMoney;
    //结果
    public AudioClip clapHand;
    public AudioClip resultWin;
    public AudioClip resultLose;
    //保龄球
    public AudioClip rollBall;
    public AudioClip bowlHitFront;
    public AudioClip bowlHitBack;
    //其他
    public AudioClip smallCoins;
    public AudioClip matchingSuccess;
    public AudioClip matchingBattle;
    public AudioClip checkIn;

    private AudioSource musicSource;
    private AudioSource soundSource;

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            soundSource = gameObject.AddComponent<AudioSource>();
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The clip is kept while music is off, so turning music on again plays it.
    /// </summary>
    void PlayBGM(AudioClip clip)
    {
        musicSource.clip = clip;
        if (GlobalVariable.musicStatus)
        {
            musicSource.Play();
        }
    }

    void PlaySound(AudioClip clip)
    {
        if (GlobalVariable.soundStatus && clip != null)
        {
            soundSource.PlayOneShot(clip);
        }
    }

    public void PlayLobbyBGM()
    {
        PlayBGM(lobbyBGM);
    }

    public void PlayGameBGM()
    {
        PlayBGM(gameBGM);
    }

    public void StopBGM()
    {
        musicSource.Stop();
        musicSource.clip = null;
    }

    /// <summary>
    /// Does not change GlobalVariable.musicStatus; the caller keeps it.
    /// </summary>
    public void TurnOnOrOffMusic(bool isOn)
    {
        if (!isOn)
        {
            musicSource.Stop();
        }
        else if (musicSource.clip != null && !musicSource.isPlaying)
        {
            musicSource.Play();
        }
    }

    public void BtnClick()
    {
        PlaySound(btnClick);
    }

    public void BtnBack()
    {
        PlaySound(btnBack);
    }

    public void NoMoney()
    {
        PlaySound(noMoney);
    }

    public void ClapHand()
    {
        PlaySound(clapHand);
    }

    public void ResultWin()
    {
        PlaySound(resultWin);
    }

    public void ResultLose()
    {
        PlaySound(resultLose);
    }

    public void RollBall()
    {
        PlaySound(rollBall);
    }

    /// <summary>
    /// isFront is true when the ball first meets one of the front six pins (index 0 to 5).
    /// </summary>
    public void BowlHit(bool isFront)
    {
        PlaySound(isFront ? bowlHitFront : bowlHitBack);
    }

    public void SmallCoins()
    {
        PlaySound(smallCoins);
    }

    public void MatchingSuccess()
    {
        PlaySound(matchingSuccess);
    }

    public void MatchingBattle()
    {
        PlaySound(matchingBattle);
    }

    public void CheckIn()
    {
        PlaySound(checkIn);
    }
}
