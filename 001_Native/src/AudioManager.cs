using System;
using UnityEngine;

/// <summary>
/// Plays music and sound effects by clip name. It lives in the manager scene and survives scene
/// loads, so the music keeps playing from one map to the next.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public AudioClip[] seClips = new AudioClip[0];  //効果音
    public AudioClip[] bgmClips = new AudioClip[0]; //全部の曲。今のシーンの曲にないときはここから探す

    AudioSource bgm;
    AudioSource se;
    AudioClip[] nowBgmClips = new AudioClip[0];     //今のシーンの曲
    float fadeSpeed;                                //フェードアウト中の1秒あたりの音量の減り。0はフェードなし

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
        bgm = gameObject.AddComponent<AudioSource>();
        bgm.loop = true;
        se = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        if (fadeSpeed > 0f)
        {
            bgm.volume -= fadeSpeed * Time.deltaTime;
            if (bgm.volume <= 0f) StopBGM(false);
        }
    }

    public void PlaySE(string name, float volume = 1f)
    {
        se.clip = Array.Find(seClips, c => c.name == name);
        se.volume = volume;
        se.Play();
    }

    /// <summary>
    /// Loops the named track. The track already playing is kept, so a map with the same music does
    /// not restart it. The third argument (0 at the ending) has no known meaning and is not used.
    /// </summary>
    public void PlayBGM(string name, float volume, float third = 0f)
    {
        AudioClip clip = Array.Find(nowBgmClips, c => c.name == name) ?? Array.Find(bgmClips, c => c.name == name);
        if (clip == bgm.clip && bgm.isPlaying && fadeSpeed == 0f)
        {
            bgm.volume = volume;
            return;
        }
        PlayDirect(clip, volume);
    }

    /// <summary>
    /// Plays the given clip as the music (the sound test).
    /// </summary>
    public void PlayDirect(AudioClip clip, float volume)
    {
        fadeSpeed = 0f;
        bgm.clip = clip;
        bgm.volume = volume;
        bgm.Play();
    }

    /// <summary>
    /// Fades the music out over t seconds, then stops it.
    /// </summary>
    public void FadeOutBGM(float t)
    {
        fadeSpeed = bgm.volume / t;
    }

    /// <summary>
    /// Stops the music at once. The argument (false at its caller) has no known meaning.
    /// </summary>
    public void StopBGM(bool flag)
    {
        fadeSpeed = 0f;
        bgm.Stop();
    }

    /// <summary>
    /// Makes a map's tracks findable by name for PlayBGM.
    /// </summary>
    public void bgmSetting(AudioClip[] clips)
    {
        nowBgmClips = clips;
    }

    /// <summary>
    /// The title plays from the manager's own tracks.
    /// </summary>
    public void titleBgmInit()
    {
        nowBgmClips = bgmClips;
    }
}
