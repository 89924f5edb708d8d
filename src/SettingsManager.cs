/*
 * Mirrors two volume sliders into the PlayerPrefs keys "soundVolume" and "musicVolume", which
 * default to 1. It swaps each button's on/off sprite depending on whether its value is above zero.
 * Awake loads the saved values and then subscribes both sliders. The mute buttons toggle a slider
 * between 0 and 1, and every change writes both keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    private static SettingsManager instance;

    [Header("GUI")]
    public Slider soundSlider;
    public Slider musicSlider;
    public Text licensesText;
    [Header("Sound")]
    public Image soundButtonImage;
    public Sprite soundSpriteOn;
    public Sprite soundSpriteOff;
    [Header("Music")]
    public Image musicButtonImage;
    public Sprite musicSpriteOn;
    public Sprite musicSpriteOff;


    public static SettingsManager Instance
    {
        get
        {
            // Creates a bare instance if none is in the scene; that instance has no sliders
            // assigned, so its Awake loads nothing.
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();
                if (instance == null)
                {
                    GameObject go = new GameObject("SettingsManager");
                    instance = go.AddComponent<SettingsManager>();
                }
            }

            return instance;
        }
    }

    private void Awake()
    {
        // Without both sliders, Awake does nothing, as in the instance created by the Instance
        // getter.
        if (!soundSlider || !musicSlider) return;
        // Values are loaded before the listeners are added. Otherwise, setting the sound slider
        // would fire the handler and save the music slider's unloaded value over the stored one.
        LoadPlayerPrefs();
        soundSlider.onValueChanged.AddListener(a => OnSoundValueChanged());
        musicSlider.onValueChanged.AddListener(a => OnSoundValueChanged());
    }

    private void OnSoundValueChanged()
    {
        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
        SetMusicButtonSprite();
        SetSoundButtonSprite();
    }

    private void LoadPlayerPrefs()
    {
        soundSlider.value = PlayerPrefs.GetFloat("soundVolume", 1);
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume", 1);
        OnSoundValueChanged();
    }

    public void MusicButtonClick()
    {
        // Anything above 0.1 mutes and anything else goes to full. For example, 0.5 becomes 0 and
        // 0.05 becomes 1.
        musicSlider.value = (musicSlider.value > 0.1f) ? 0 : 1f;
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
        OnSoundValueChanged();
    }

    public void SoundButtonClick()
    {
        soundSlider.value = (soundSlider.value > 0.1f) ? 0 : 1f;
        PlayerPrefs.SetFloat("soundVolume", soundSlider.value);
        OnSoundValueChanged();
    }

    private void SetSoundButtonSprite()
    {
        if (soundButtonImage && soundSpriteOn != null && soundSpriteOff != null)
        {
            // The sprite shows on for any value above zero. A slider at 0.05 therefore shows on,
            // yet clicking the button raises it to 1.
            soundButtonImage.sprite = soundSlider.value > 0 ? soundSpriteOn : soundSpriteOff;
        }
    }

    private void SetMusicButtonSprite()
    {
        if (musicButtonImage && musicSpriteOn != null && musicSpriteOff != null)
        {
            musicButtonImage.sprite = musicSlider.value > 0 ? musicSpriteOn : musicSpriteOff;
        }
    }
}
