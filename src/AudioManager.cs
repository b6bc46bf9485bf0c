using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects by clip name (the clip "Sounds/&lt;name&gt;" under
/// Resources). The first AudioSource on this object carries the music, so its clip and loop flag
/// tell which track is on; effects play on their own sources. Music and effects follow the
/// player's settings as PlayerDataManager keeps them (IsMusicEnable, isSFXEnable), which the
/// settings toggles write through EnableMusic and EnableSFX.
/// </summary>
public class AudioManager : MonoManager<AudioManager>
{
    #region Fields
    private const string SOUNDS_PATH = "Sounds/";

    /// <summary>
    /// Added first in Awake, so GetComponent&lt;AudioSource&gt;() on this object returns it.
    /// </summary>
    private AudioSource m_musicSource;

    /// <summary>
    /// Plays the one-shot effects, several at once.
    /// </summary>
    private AudioSource m_effectSource;

    /// <summary>
    /// One source a looping effect; a stopped one is reused for the next loop.
    /// </summary>
    private List<AudioSource> m_loopSources = new List<AudioSource>();
    #endregion

    #region Life cycle
    protected override void Awake()
    {
        base.Awake();
        m_musicSource = gameObject.AddComponent<AudioSource>();
        m_musicSource.playOnAwake = false;
        m_effectSource = gameObject.AddComponent<AudioSource>();
        m_effectSource.playOnAwake = false;
    }

    /// <summary>
    /// Keeps the sources muted while the player has switched that kind of sound off, so a toggle
    /// takes effect at once on what is already playing: music switched back on carries on with
    /// the current track.
    /// </summary>
    private void Update()
    {
        bool musicOff = !MonoManager<PlayerDataManager>.Instance.IsMusicEnable;
        bool effectsOff = !MonoManager<PlayerDataManager>.Instance.isSFXEnable;

        m_musicSource.mute = musicOff;
        m_effectSource.mute = effectsOff;
        for (int i = 0; i < m_loopSources.Count; i++)
        {
            m_loopSources[i].mute = effectsOff;
        }
    }
    #endregion

    #region Music
    /// <summary>
    /// Replaces the current track with p_name. Background music loops unless p_loop is false. The
    /// track is set even while music is switched off (it plays muted), so the music source always
    /// names the track of the current screen.
    /// </summary>
    public void PlayMusic(string p_name, bool p_loop = true)
    {
        m_musicSource.Stop();
        m_musicSource.clip = LoadClip(p_name);
        m_musicSource.loop = p_loop;
        m_musicSource.mute = !MonoManager<PlayerDataManager>.Instance.IsMusicEnable;
        m_musicSource.Play();
    }

    /// <summary>
    /// Stops the track. The clip stays set until the next PlayMusic.
    /// </summary>
    public void StopMusic()
    {
        m_musicSource.Stop();
    }
    #endregion

    #region Sound effects
    /// <summary>
    /// Plays the effect p_name after p_delay seconds (at once for 0). A looping effect keeps
    /// playing until StopSoundEffects. Nothing plays while effects are switched off when the sound
    /// is due.
    /// </summary>
    public void PlaySound(string p_name, bool p_loop = false, float p_delay = 0f)
    {
        if (p_delay > 0f)
        {
            StartCoroutine(PlaySoundDelayed(p_name, p_loop, p_delay));
        }
        else
        {
            PlaySoundNow(p_name, p_loop);
        }
    }

    /// <summary>
    /// Stops every effect: the one-shots, the looping ones and those still waiting for their
    /// delay. The music goes on.
    /// </summary>
    public void StopSoundEffects()
    {
        StopAllCoroutines();
        m_effectSource.Stop();
        for (int i = 0; i < m_loopSources.Count; i++)
        {
            m_loopSources[i].Stop();
        }
    }

    private IEnumerator PlaySoundDelayed(string p_name, bool p_loop, float p_delay)
    {
        yield return new WaitForSeconds(p_delay);
        PlaySoundNow(p_name, p_loop);
    }

    private void PlaySoundNow(string p_name, bool p_loop)
    {
        if (!MonoManager<PlayerDataManager>.Instance.isSFXEnable)
        {
            return;
        }

        AudioClip clip = LoadClip(p_name);
        if (!p_loop)
        {
            m_effectSource.PlayOneShot(clip);
            return;
        }

        AudioSource source = m_loopSources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.loop = true;
            m_loopSources.Add(source);
        }
        source.clip = clip;
        source.mute = false;
        source.Play();
    }
    #endregion

    private AudioClip LoadClip(string p_name)
    {
        return Resources.Load<AudioClip>(SOUNDS_PATH + p_name);
    }
}
