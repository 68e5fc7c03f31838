using UnityEngine;

/// <summary>
/// Plays the looping music and the one-shot effects, each on or off as the settings say.
/// </summary>
public class AudioController : SingleTon<AudioController>
{
    AudioSource musicSource;
    AudioSource effectsSource;

    /// <summary>
    /// Music volume while a ball is being bowled, so the effects stand out.
    /// </summary>
    float reducedVolume = 0.3f;

    void Awake()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        effectsSource = gameObject.AddComponent<AudioSource>();
        SetMusicEnabled(PlayerPrefs.GetInt(Const.MUSIC_VALUE, 1) == 1);
        SetEffectsEnabled(PlayerPrefs.GetInt(Const.EFFECTS_VALUE, 1) == 1);
    }

    public void SetMusicEnabled(bool value)
    {
        musicSource.mute = !value;
    }

    public void SetEffectsEnabled(bool value)
    {
        effectsSource.mute = !value;
    }

    public void PlayMenuMusic()
    {
        PlayMusic("Audio/MenuMusic");
    }

    /// <summary>
    /// The crowd heard through a match.
    /// </summary>
    public void StartBackground()
    {
        PlayMusic("Audio/CrowdBackground");
    }

    void PlayMusic(string clip)
    {
        musicSource.clip = Resources.Load<AudioClip>(clip);
        musicSource.volume = 1.0f;
        musicSource.Play();
    }

    public void ReduceBackgroundVolume()
    {
        musicSource.volume = reducedVolume;
    }

    public void IncreaseBackgroundVolume()
    {
        musicSource.volume = 1.0f;
    }

    public void StopAllSounds()
    {
        musicSource.Stop();
        effectsSource.Stop();
    }

    public void HitBat()
    {
        PlayEffect("Audio/HitBat");
    }

    public void SmallScoreCheer()
    {
        PlayEffect("Audio/SmallScoreCheer");
    }

    public void BoundaryCheer()
    {
        PlayEffect("Audio/BoundaryCheer");
    }

    public void SixCheer()
    {
        PlayEffect("Audio/SixCheer");
    }

    /// <summary>
    /// inApp picks the clip of a real-cash purchase.
    /// </summary>
    public void PlayStoreSuccess(bool inApp)
    {
        PlayEffect(inApp ? "Audio/InAppSuccess" : "Audio/StoreSuccess");
    }

    public void PlayStoreFail()
    {
        PlayEffect("Audio/StoreFail");
    }

    void PlayEffect(string clip)
    {
        effectsSource.PlayOneShot(Resources.Load<AudioClip>(clip));
    }
}
