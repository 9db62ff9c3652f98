/*
 * Plays background music, positional effect sounds and UI sounds through one singleton. Awake adds
 * three AudioSources to its GameObject. Callers raise GameEventIDs through GameListenerManager
 * once _registerEvent has hooked up the handlers. Each handler casts the message to
 * GameMusicEventMessage and passes its fields to a private play routine. That routine loads the
 * clip through ResourceManager from "Music/" plus the name and drives one of the sources or a
 * temporary object. The volume properties and the play methods dereference the sources, so they
 * need Awake to have run first.
 */
using UnityEngine;

public class GameMusicManager : GameMusicMonoSingleTon<GameMusicManager>
{
    #region 初始化

    /// <summary>
    /// Created in Awake. The BGM source loops, and the UI and effect sources do not unless a play
    /// call sets loop.
    /// </summary>
    private AudioSource m_bgmusic;               //  在GameObject上保存的AudioSource子组件的引用(声源)
    private AudioSource m_effectmusic;           //  在GameObject上保存的AudioSource子组件的引用(声源)npc
    private AudioSource m_uimusic;               //  在GameObject上保存的AudioSource子组件的引用(声源)ui 
    /// <summary>
    /// These three properties pass through to the AudioSource volumes. FN_InitSoundVolume and
    /// FN_CloseMusic use them to apply or mute all volumes together.
    /// </summary>
    public float BGM_volume
    {
        set
        {
            m_bgmusic.volume = value;
        }
        get
        {
            return m_bgmusic.volume;
        }
    }
    public float EffectMusic_volume
    {
        set
        {
            m_effectmusic.volume = value;
        }
        get
        {
            return m_effectmusic.volume;
        }
    }
    public float UIMusic_volume
    {
        set
        {
            m_uimusic.volume = value;
        }
        get
        {
            return m_uimusic.volume;
        }
    }

    /// <summary>
    /// Copies the three mixed volumes from GameSetInfo onto the sources. Call it again after
    /// settings change, because the sources keep whatever volume was last assigned.
    /// </summary>
    public void FN_InitSoundVolume()
    {
        BGM_volume = GameSetInfo.Instance.Music_BGM();
        UIMusic_volume = GameSetInfo.Instance.Music_UI();
        EffectMusic_volume = GameSetInfo.Instance.Music_Effect();
    }

    /// <summary>
    /// Sets all volumes to zero without stopping playback, so FN_InitSoundVolume restores sound
    /// mid-clip.
    /// </summary>
    public void FN_CloseMusic()
    {
        BGM_volume = 0;
        UIMusic_volume = 0;
        EffectMusic_volume = 0;
    }
    protected override void Awake()
    {
        base.Awake();               // 调用父类Awake函数
                                    // 挂载一个AudioSource音频源组件到AudioManager节点上
        m_bgmusic = gameObject.AddComponent<AudioSource>();
        m_bgmusic.loop = true;                      //循环
        m_bgmusic.playOnAwake = true;

        m_uimusic = gameObject.AddComponent<AudioSource>();
        m_uimusic.loop = false;                      //循环
        m_uimusic.playOnAwake = true;

        m_effectmusic = gameObject.AddComponent<AudioSource>();
        m_effectmusic.loop = false;
        m_effectmusic.playOnAwake = true;
    }

    #region 播放

    ///  <summary>
    /// 播放音频剪辑(这是游戏过程中可以反复切换的音频)
    ///  </summary
    ///  <param name="bgm"枚举音频剪辑名称></param>
    ///  <param name="isLoop是否循环"></param>
    ///  <param name="isPlaying是否正在播放></param> 
    private void PlayBGMbase(object bgmName, bool isLoop, bool isPlaying)       //判断要播放音频是否和当前播放的音频相同,不同则立即停止之前的音频;成功/失败
    {
        // When the loaded clip has the same name as the current one and the caller passes
        // isPlaying true, the method returns and the current playback continues. In every other
        // case the clip is assigned and Play restarts it from the beginning, even if it is the
        // same clip.
        string m_bgname = string.Empty;                                      //保存当前游戏所用的背景音频
        string path = "Music/" + bgmName.ToString();                      // bgmName.ToString()音频剪辑类型
        if (m_bgmusic.clip != null)
        {
            m_bgname = m_bgmusic.clip.name;                                //获取当前游戏的音频
        }
        AudioClip clip = ResourceManager.LoadResource<AudioClip>(bgmName.ToString(), path);
        if (clip != null)
        {
            if (clip.name == m_bgname)                //如果音频剪辑文件的类型相同,并且不是正在播放,重新播放或循环播放;
            {
                if (isPlaying == true) return;                //如果正在播放则直接返回
            }
            m_bgmusic.clip = clip;
            m_bgmusic.Play();
            m_bgmusic.loop = isLoop;      //循环
        }
        else
        {
            Debug.Log("没有找到所需的音频剪辑文件!!!");
        }
    }

    /// <summary>
    /// Ignores isLoop. Each call that passes isPlaying false spawns a separate one-shot source at
    /// musicPos with a 12000-unit linear falloff, so overlapping calls play at the same time.
    /// </summary>
    private void PlayEffectMusicbase1(object effctmusicName, bool isLoop, bool isPlaying, Vector3 musicPos, float value)       //判断要播放音频是否和当前播放的音频相同,不同则立即停止之前的音频;成功/失败
    {
        string path = "Music/" + effctmusicName.ToString();                      // bgmName.ToString()音频剪辑类型
        AudioClip clip = ResourceManager.LoadResource<AudioClip>(effctmusicName.ToString(), path);
        if (clip == null)
        {
            Debug.Log("没有找到所需的音频剪辑文件!!!");
        }
        else
        {
            if (isPlaying != true)
            {
                GameMusicManager.PlayClipAtPoint(12000, clip, musicPos, value);
            }
            else
            {
                return;
            }
        }
    }
    /// <summary>
    /// 在指定位置播放声音,默认音量为1
    /// </summary>
    /// <param name="maxdistance">声源的最大距离</param>
    /// <param name="clip">声音的剪辑</param>
    /// <param name="position">播放的位置</param>
    /// <param name="volume">音量大小</param>
    /// <returns></returns>
    public static AudioSource PlayClipAtPoint(float maxdistance, AudioClip clip, Vector3 position, float volume = 1)
    {
        // Builds a throwaway GameObject with a fully 3D source and schedules its destruction after
        // the clip length times the time scale. The scale is floored at 0.01, so a paused game
        // (timeScale 0) still schedules it. For example, a 2 s clip gives a 2 s delay at timeScale
        // 1 and a 0.02 s delay at timeScale 0. The returned source is destroyed along with that
        // object.
        GameObject go = new GameObject("One shot audio");   //创建一个节点,挂载音频源
        go.transform.position = position;                 //把该节点放到指定的坐标上
        AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
        source.clip = clip;
        source.spatialBlend = 1f;           //3D
        source.volume = volume;
        source.Play();
        source.spread = 1;                    //幻想方向
        source.maxDistance = maxdistance;       //从音源算起衰减最大距离
        source.rolloffMode = AudioRolloffMode.Linear;    //方式
        UnityEngine.Object.Destroy(go, clip.length * (Time.timeScale >= 0.01f ? Time.timeScale : 0.01f));

        return source;
    }

    /// <summary>
    /// Uses the single persistent effect source, so a new clip name replaces whatever it was
    /// playing. The same name restarts only when the source has stopped. The 3D and falloff
    /// settings are reapplied on every call.
    /// </summary>
    private void PlayEffectMusicbase2(object effctmusicName, bool isLoop, bool isPlaying)       //判断要播放音频是否和当前播放的音频相同,不同则立即停止之前的音频;成功/失败
    {
        m_effectmusic.spatialBlend = 1f;           //3D
        m_effectmusic.rolloffMode = AudioRolloffMode.Linear;    //方式
        m_effectmusic.maxDistance = 1000;       //从音源算起衰减最大距离
        string m_effectname = string.Empty;                                      //保存当前游戏所用的背景音频
        string path = "Music/" + effctmusicName.ToString();                      // bgmName.ToString()音频剪辑类型
        if (m_effectmusic.clip != null)
        {
            m_effectname = m_effectmusic.clip.name;                                //获取当前游戏的音频
        }
        AudioClip clip = ResourceManager.LoadResource<AudioClip>(effctmusicName.ToString(), path);
        if (clip != null)
        {
            if (clip.name == m_effectname)                //如果音频剪辑文件的类型相同,并且不是正在播放,重新播放或循环播放;
            {
                if (m_effectmusic.isPlaying == false)                //如果音频没有播放则重新播放
                {
                    m_effectmusic.Play();
                    m_effectmusic.loop = isLoop;      //循环
                }
            }
            else                //如果音频剪辑文件的名称不同,直接替换之前播放的剪辑文件
            {
                m_effectmusic.clip = clip;
                m_effectmusic.Play();
                m_effectmusic.loop = isLoop;      //循环
            }
        }
        else
        {
            Debug.Log("没有找到所需的音频剪辑文件!!!");
        }
    }

    /// <summary>
    /// Only "BattleMusic2" (the effect source) and "Bgm" are recognised. Any other string,
    /// including the UI source's names, stops nothing.
    /// </summary>
    public void StopMusicBase(string musicName)
    {
        switch (musicName)
        {
            case "BattleMusic2":
                m_effectmusic.Stop();
                break;
            case "Bgm":
                m_bgmusic.Stop();
                break;
        }
    }

    /// <summary>
    /// Plays nothing when isPlaying is true or the clip is missing.
    /// </summary>
    private void PlayUIMusicBase(object effctmusicName, bool isPlaying, float value)
    {
        string path = "Music/" + effctmusicName.ToString();                      // bgmName.ToString()音频剪辑类型
        AudioClip clip = ResourceManager.LoadResource<AudioClip>(effctmusicName.ToString(), path);
        if (clip == null)
        {
            Debug.Log("没有找到所需的音频剪辑文件!!!");
        }
        else
        {
            if (isPlaying != true)
            {
                FN_PlayClipAtPointOnUI(clip, value);
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Sets the UI source to 2D and plays it at whatever volume UIMusic_volume last set. A new UI
    /// clip cuts off the previous one.
    /// </summary>
    private void FN_PlayClipAtPointOnUI(AudioClip clip, float volume)
    {
        m_uimusic.clip = clip;
        m_uimusic.spatialBlend = 0;
        m_uimusic.Play();
    }
    #endregion

    /// <summary>
    /// Handlers are passed as method groups, so _removeEvent must pass the same methods and
    /// listener type for removal to match.
    /// </summary>
    public void _registerEvent()
    {
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayBGMusic, PlayBGMusic);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayBattleMusic1, PlayBattleMusic1);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayBattleMusic2, PlayBattleMusic2);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayUIMusic, PlayUIMusic);
        GameListenerManager.instance.AddEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.StopMusic, StopMusic);
    }

    public void _removeEvent()
    {
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayBGMusic, PlayBGMusic);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayBattleMusic1, PlayBattleMusic1);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayBattleMusic2, PlayBattleMusic2);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.PlayUIMusic, PlayUIMusic);
        GameListenerManager.instance.RemoveEventListener(GameListenerManager.ListenerType.TYPE_GAMELOGIC, (int)GameEventID.StopMusic, StopMusic);
    }
    /// <summary>
    /// Each handler does an explicit cast, so a message that is not a GameMusicEventMessage throws
    /// InvalidCastException.
    /// </summary>
    private void StopMusic(GameEventMessage msg)
    {
        GameMusicEventMessage tem = (GameMusicEventMessage)msg;
        this.StopMusicBase(tem.musicType);
    }
    private void PlayUIMusic(GameEventMessage msg)
    {
        GameMusicEventMessage tem = (GameMusicEventMessage)msg;
        this.PlayUIMusicBase(tem.musicName, tem.isExit, tem.value);
    }
    private void PlayBattleMusic2(GameEventMessage msg)
    {
        GameMusicEventMessage tem = (GameMusicEventMessage)msg;
        this.PlayEffectMusicbase2(tem.musicName, tem.isLoop, tem.isExit);
    }

    private void PlayBattleMusic1(GameEventMessage msg)
    {
        GameMusicEventMessage tem = (GameMusicEventMessage)msg;
        this.PlayEffectMusicbase1(tem.musicName, tem.isLoop, tem.isExit, tem.musicPos, tem.value);
    }


    private void PlayBGMusic(GameEventMessage msg)
    {
        GameMusicEventMessage tem = (GameMusicEventMessage)msg;
        this.PlayBGMbase(tem.musicName, tem.isLoop, tem.isExit);
    }
    #endregion
}
