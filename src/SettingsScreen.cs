/*
 * Shows and toggles the music and effects settings. Start reads both flags from PlayerPrefs, where
 * a missing key counts as on. Each toggle flips its flag, saves it, passes it to AudioController
 * and refreshes its label and icon.
 */
using UnityEngine;
using TMPro;


public class SettingsScreen : MonoBehaviour
{
    [SerializeField]
    GameObject effectsToggle;
    [SerializeField]
    GameObject musicsToggle;
    [SerializeField]
    TextMeshProUGUI effectsText;
    [SerializeField]
    TextMeshProUGUI musicText;
    bool musicToggle = true, effectToggle = true;

    // Use this for initialization
    void Start()
    {
        // Only a stored 0 means off; any other value, or no key, means on.
        musicToggle = PlayerPrefs.GetInt(Const.MUSIC_VALUE, 1) == 0 ? false : true;
        effectToggle = PlayerPrefs.GetInt(Const.EFFECTS_VALUE, 1) == 0 ? false : true;
        ChangeMusicIcon();
        ChangeEffectIcon();
    }

    public void ToggleMusic()
    {
        musicToggle = !musicToggle;
        // Saved as 1 or 0 at once, so the setting survives a quit.
        PlayerPrefs.SetInt(Const.MUSIC_VALUE, musicToggle ? 1 : 0);
        PlayerPrefs.Save();
        SingleTon<AudioController>.Instance.SetMusicEnabled(musicToggle);
        ChangeMusicIcon();
    }

    public void ToggleEffects()
    {
        effectToggle = !effectToggle;
        PlayerPrefs.SetInt(Const.EFFECTS_VALUE, effectToggle ? 1 : 0);
        PlayerPrefs.Save();
        SingleTon<AudioController>.Instance.SetEffectsEnabled(effectToggle);
        ChangeEffectIcon();
    }

    public void Credits()
    {

    }

    void ChangeMusicIcon()
    {
        // The toggle object is active only when the setting is off, shown together with "OFF".
        if (musicToggle)
        {
            musicsToggle.SetActive(false);
            musicText.text = "ON";
        }
        else
        {
            musicsToggle.SetActive(true);
            musicText.text = "OFF";
        }

    }

    void ChangeEffectIcon()
    {
        if (effectToggle)
        {
            effectsToggle.SetActive(false);
            effectsText.text = "ON";
        }
        else
        {
            effectsToggle.SetActive(true);
            effectsText.text = "OFF";
        }
    }


}
