/*
 * Plays game audio through five AudioSource components on its own GameObject, for background
 * music, character voice and three effect channels, and plays one-off voices on temporary objects.
 * Awake binds the sources by component order, applies stored volumes and loads or creates the
 * persisted on/off flags in PlayerPrefs. Volumes are kept in PlayerPrefs as strings, with one key
 * for background and one shared by voice and effects, and each play call reapplies the stored
 * value after starting its clip. StopAllAudio stops everything and sets a flag that blocks the
 * voice and effect play methods until RefuseAllSound clears it.
 */
using UnityEngine;
using System;
using BDFramework.ResourceMgr;

public class SoundManger : MonoSingleton<SoundManger>
{
    /// <summary>
    /// Sources are bound in Awake by component order, so the object needs at least five AudioSource
    /// components, the first being the background.
    /// </summary>
    private AudioSource audioSource_bg;
    private AudioSource audioSource_shengyin;
    private AudioSource audioSource_yinxiao;
    private AudioSource audioSource_yinxiao1;
    private AudioSource audioSource_yinxiao2;

    /// <summary>
    /// The flags are persisted as 1 or 0 under localSoundSwitch_ keys; of these fields, only bg_on
    /// affects playback, in RefuseAllSound.
    /// </summary>
    private bool bg_on;             //背景音乐是否开启
    private bool shengying_on;      //生音（角色的声音）是否开启
    private bool yinxiao_on;        //音效开关
    private bool yinxiao1_on;       //音效开关
    private bool yinxiao2_on;       //音效开关

    /// <summary>
    /// Set by StopAllAudio and cleared by RefuseAllSound; PlaySound_BG does not check it.
    /// </summary>
    private bool AllSoundCanNotPlay = false;   //禁止播放声音
    void Awake()
    {
        audioSource_bg = this.transform.GetComponents<AudioSource>()[0];
        audioSource_shengyin = transform.GetComponents<AudioSource>()[1];
        audioSource_yinxiao = this.transform.GetComponents<AudioSource>()[2];
        audioSource_yinxiao1 = this.transform.GetComponents<AudioSource>()[3];
        audioSource_yinxiao2 = this.transform.GetComponents<AudioSource>()[4];
        // An unset or empty background volume means full volume 1.
        audioSource_bg.volume = string.IsNullOrEmpty(PlayerPrefs.GetString("yinliangyinliang")) ? 1 : Convert.ToSingle(PlayerPrefs.GetString("yinliangyinliang"));
        ChangeVulumeValue();

        //检验本地是否有声音设置
        if (PlayerPrefs.HasKey("localSoundSwitch_audioSource_bg")) //有
        {
            // Only the background key is tested; if any of the other four keys is missing, it
            // reads as 0 and turns that flag off.
            bg_on = PlayerPrefs.GetInt("localSoundSwitch_audioSource_bg") == 1;
            shengying_on = PlayerPrefs.GetInt("localSoundSwitch_audioSource_shengyin") == 1;
            yinxiao_on = PlayerPrefs.GetInt("localSoundSwitch_audioSource_yinxiao") == 1;
            yinxiao1_on = PlayerPrefs.GetInt("localSoundSwitch_audioSource_yinxiao1") == 1;
            yinxiao2_on = PlayerPrefs.GetInt("localSoundSwitch_audioSource_yinxiao2") == 1;
        }

        else  //没有就给设置一个默认的本地声音配置
        {
            // On first run all channels are on, and the defaults are written so that the next
            // Awake takes the other branch.
            bg_on = shengying_on = yinxiao_on = yinxiao1_on = yinxiao2_on = true;
            PlayerPrefs.SetInt("localSoundSwitch_audioSource_bg", 1);
            PlayerPrefs.SetInt("localSoundSwitch_audioSource_shengyin", 1);
            PlayerPrefs.SetInt("localSoundSwitch_audioSource_yinxiao", 1);
            PlayerPrefs.SetInt("localSoundSwitch_audioSource_yinxiao1", 1);
            PlayerPrefs.SetInt("localSoundSwitch_audioSource_yinxiao2", 1);
        }
    }

    /// <summary>
    /// Every AudioSource on the object except the background one gets the effect volume; an unset
    /// or empty value gives 0.5.
    /// </summary>
    private void ChangeVulumeValue()
    {
        foreach (var item in this.transform.GetComponents<AudioSource>())
        {
            if (item != audioSource_bg)
            {
                item.volume = string.IsNullOrEmpty(PlayerPrefs.GetString("yinxiaoyinliang")) ? 0.5f : Convert.ToSingle(PlayerPrefs.GetString("yinxiaoyinliang"));
            }
        }
    }

    #region 开关音效
    /// <summary>
    /// 设置背景音乐是否播放
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetBGswitch(bool value)
    {
        bg_on = value;
        // Changing the flag neither starts nor stops audio; it is consulted only when
        // RefuseAllSound resumes the background.
        PlayerPrefs.SetInt("localSoundSwitch_audioSource_bg", bg_on ? 1 : 0);
    }

    /// <summary>
    /// 设置音效是否播放
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetYinXiaoSwitch(bool value)
    {
        yinxiao_on = value;
        // Only the field and its PlayerPrefs key change; the play methods do not read this flag.
        PlayerPrefs.SetInt("localSoundSwitch_audioSource_yinxiao", yinxiao_on ? 1 : 0);
    }

    /// <summary>
    /// 设置音效1是否播放
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetYinXiao1Switch(bool value)
    {
        yinxiao1_on = value;
        PlayerPrefs.SetInt("localSoundSwitch_audioSource_yinxiao1", yinxiao1_on ? 1 : 0);
    }

    /// <summary>
    /// 设置音效2是否播放
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetYinXiao2Switch(bool value)
    {
        yinxiao2_on = value;
        PlayerPrefs.SetInt("localSoundSwitch_audioSource_yinxiao2", yinxiao2_on ? 1 : 0);
    }

    /// <summary>
    /// 设置生音（角色声音）是否播放
    /// </summary>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetShengYingSwitch(bool value)
    {
        shengying_on = value;
        PlayerPrefs.SetInt("localSoundSwitch_audioSource_shengyin", shengying_on ? 1 : 0);
    }
    #endregion

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="FolderName">Folder name.</param>
    /// <param name="FileName">File name.</param>
    public void PlaySound_BG(string FolderName, string FileName)
    {
        audioSource_bg.clip = BResources.Load<AudioClip>(FolderName, FileName);
        audioSource_bg.Play();
        // Volume is reapplied after Play from the stored string, and becomes 1 when the key is
        // missing.
        SetbgVolume(float.Parse(PlayerPrefs.GetString("yinliangyinliang", "1")));
    }

    /// <summary>
    /// 播放生音（角色声音）
    /// </summary>
    /// <param name="FolderName">Folder name.</param>
    /// <param name="FileName">File name.</param>
    public void PlaySound_shengyin(string FolderName, string FileName)
    {
        if (AllSoundCanNotPlay) 
        {
            return;
        }
        audioSource_shengyin.clip = BResources.Load<AudioClip>(FolderName, FileName); ;
        audioSource_shengyin.Play();
        // Voice uses the effect volume key, so one setting controls both.
        SetShengYinVolume(float.Parse(PlayerPrefs.GetString("yinxiaoyinliang", "1")));
    }

    /// <summary>
    /// 直接用AudioClip播放
    /// </summary>
    /// <param name="ac">Ac.</param>
    public void PlaySound_yinxiao(AudioClip ac)
    {
        if (AllSoundCanNotPlay) 
        {
            return;
        }
        audioSource_yinxiao.clip = ac;
        audioSource_yinxiao.Play();
        // When the key is missing the play calls use 1, whereas Awake gives non-background sources
        // 0.5.
        SetYinXiaoVolume(float.Parse(PlayerPrefs.GetString("yinxiaoyinliang", "1")));
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="FolderName">Folder name.</param>
    /// <param name="FileName">File name.</param>
    public void PlaySound_yinxiao(string FolderName, string FileName)
    {
        if (AllSoundCanNotPlay)
        {
            return;
        }
        audioSource_yinxiao.clip = BResources.Load<AudioClip>(FolderName, FileName);
        audioSource_yinxiao.Play();
        SetYinXiaoVolume(float.Parse(PlayerPrefs.GetString("yinxiaoyinliang", "1")));
    }

    /// <summary>
    /// 播放音效1
    /// </summary>
    /// <param name="FolderName">Folder name.</param>
    /// <param name="FileName">File name.</param>
    public void PlaySound_yinxiao1(string FolderName, string FileName)
    {
        if (AllSoundCanNotPlay)
        {
            return;
        }
        audioSource_yinxiao1.clip = BResources.Load<AudioClip>(FolderName, FileName);
        audioSource_yinxiao1.Play();
        // SetYinXiaoVolume sets all three effect sources, so playing on one channel also re-levels
        // the other two.
        SetYinXiaoVolume(float.Parse(PlayerPrefs.GetString("yinxiaoyinliang", "1")));
    }

    /// <summary>
    /// 播放音效2
    /// </summary>
    /// <param name="FolderName">Folder name.</param>
    /// <param name="FileName">File name.</param>
    public void PlaySound_yinxiao2(string FolderName, string FileName)
    {
        if (AllSoundCanNotPlay)
        {
            return;
        }
        audioSource_yinxiao2.clip = BResources.Load<AudioClip>(FolderName, FileName);
        audioSource_yinxiao2.Play();
        SetYinXiaoVolume(float.Parse(PlayerPrefs.GetString("yinxiaoyinliang", "1")));
    }

    /// <summary>
    /// Plays the clip on a throwaway GameObject at the origin, so it can overlap the fixed
    /// channels; the object is destroyed one second after the clip's length, for example after 4.2
    /// s for a 3.2 s clip.
    /// </summary>
    public void PlayChatVoice(string FolderName, string FileName)
    {
        if (AllSoundCanNotPlay)
        {
            return;
        }
        AudioClip ac = BResources.Load<AudioClip>(FolderName, FileName);
        var m_mainCamera = new GameObject("sound")
        {
            transform = { position = Vector3.zero }
        };
        var rtSource = m_mainCamera.AddComponent<AudioSource>();
        rtSource.volume = float.Parse(PlayerPrefs.GetString("yinxiaoyinliang", "1"));
        rtSource.loop = false;
        rtSource.clip = ac;
        rtSource.Play();
        Destroy(m_mainCamera, ac.length + 1);
    }

    /// <summary>
    /// 调整背景的声音
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetbgVolume(float value)
    {
        audioSource_bg.volume = value;
    }

    /// <summary>
    /// 调整角色声音
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetShengYinVolume(float value)
    {
        audioSource_shengyin.volume = value;
    }

    /// <summary>
    /// 调整音效声音
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetYinXiaoVolume(float value)
    {
        audioSource_yinxiao.volume = value;
        audioSource_yinxiao1.volume = value;
        audioSource_yinxiao2.volume = value;
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopSound_bg()
    {
        audioSource_bg.Stop();
    }

    /// <summary>
    /// 停止角色声音
    /// </summary>
    public void StopSound_ShengYin()
    {
        audioSource_shengyin.Stop();
    }

    /// <summary>
    /// 停止音效
    /// </summary>
    public void StopSound_YinXiao()
    {
        audioSource_yinxiao.Stop();
        audioSource_yinxiao1.Stop();
        audioSource_yinxiao2.Stop();
    }

    /// <summary>
    /// 停止所有音效
    /// </summary>
    public void StopAllAudio()
    {
        // Stops each fixed channel and then blocks further voice and effect playback; sounds on
        // objects made by PlayChatVoice are not stopped here.
        StopSound_bg();
        StopSound_ShengYin();
        StopSound_YinXiao();
        AllSoundCanNotPlay = true;
    }

    /// <summary>
    /// 恢复声音的播放
    /// </summary>
    public void RefuseAllSound()
    {
        // Only the background is restarted, from the start of its assigned clip and only if its
        // switch is on; voice and effects stay silent until played again.
        if (bg_on)
        {
            if (audioSource_bg.clip != null)
            {
                audioSource_bg.Play();
            }
        }
        AllSoundCanNotPlay = false;
    }
}
