/*
 * Settings widget for sound and music volume. Sliders and toggle buttons both report changes
 * through setSoundVolumeEvent and setMusicVolumeEvent, and each button's sprite follows whether
 * its volume is above 0. Clicking a button flips its flag and snaps its slider to 0 or 1. Awake
 * also shows the trimmed license text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SoundPanel : MonoBehaviour {

	public Action<float> setSoundVolumeEvent;
	public Action<float> setMusicVolumeEvent;
	public Action clickSoundButtonEvent;
	public Action clickMusicButtonEvent;

	#region Vars
    [Header("Sliders")]
	public Slider SoundSlider;
	public Slider MusicSlider;
    [Header("Sound")]
    public Button SoundButton;
    public Image SoundButtonImage;
    public Sprite SoundOn;
    public Sprite SoundOff;
    [Header("Music")]
    public Button MusicButton;
    public Image MusicButtonImage;
    public Sprite MusicOn;
    public Sprite MusicOff;

    private bool isSound;
    private bool isMusic;

    [Header("License")]
    public Text licenseText;
	[Multiline]
	public string license = string.Empty;

	#endregion

	private void Awake () {
		if (SoundSlider) {
			SoundSlider.onValueChanged.AddListener(SetSoundVolume);
		}
		if (MusicSlider) {
			MusicSlider.onValueChanged.AddListener(SetMusicVolume);
		}
		if(SoundButton) {
			SoundButton.onClick.AddListener(ClickSoundButton);
		}
		if(MusicButton) {
			MusicButton.onClick.AddListener(ClickMusicButton);
		}
		// Both buttons show "on" until the owner pushes the saved volumes through the public
		// setters.
		SetMusicButton(true);
		SetSoundButton(true);
        // Skips the label when no license is set. Trimming removes whitespace entered in the
        // Inspector.
        if(licenseText && license.Length > 0) {
            license = license.Trim();
            licenseText.text = license;
        }
	}
    
	//SOUND

	//event on slider changed value
	private void SetSoundVolume (float volume) {
		if(setSoundVolumeEvent != null) {
			setSoundVolumeEvent(volume);
		}
        SetSoundButton(volume > 0);
    }
    
	//MUSIC

    //event on slider changed value
    private void SetMusicVolume(float volume) {
		if(setMusicVolumeEvent != null) {
			setMusicVolumeEvent(volume);
		}
		SetMusicButton(volume > 0);
    }

	//change volume
	public void SetSoundButton(bool isSoundOn) {
		isSound = isSoundOn;
		if(SoundButtonImage) {
			// If "on" is requested but no SoundOn sprite is assigned, the off sprite is shown when
			// it exists.
			if (isSound && SoundOn) {
				SoundButtonImage.sprite = SoundOn;
			}
			else if (SoundOff) {
				SoundButtonImage.sprite = SoundOff;
			}
		}
	}

    //change volume
    public void SetMusicButton(bool isMusicOn) {
		isMusic = isMusicOn;
		if(MusicButtonImage) {
			if (isMusic && MusicOn) {
				MusicButtonImage.sprite = MusicOn;
			}
			else if (MusicOff) {
				MusicButtonImage.sprite = MusicOff;
			}
		}
    }
    
	//slider
	public void SetSoundSlider (float volume) {
		if(SoundSlider) {
			SoundSlider.value = volume;
		}
		// Setting the slider value also fires onValueChanged when the value differs, so listeners
		// can get the volume twice.
		if(setSoundVolumeEvent != null) {
			setSoundVolumeEvent(volume);
		}
	}

	//slider
    public void SetMusicSlider (float volume) {
        if(MusicSlider) {
            MusicSlider.value = volume;
        }
		if(setMusicVolumeEvent != null) {
			setMusicVolumeEvent(volume);
		}
    }

	//on button clicked
	public void ClickSoundButton () {
		if(SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		isSound = !isSound;
		SetSoundButton(isSound);
		// Example: turning sound off sends 0. The slider handler then sets the button state from
		// that volume again.
		SetSoundSlider(!isSound ? 0 : 1);
		if(clickSoundButtonEvent != null) {
			clickSoundButtonEvent();
		}
	}

    //on button clicked
    public void ClickMusicButton () {
		if(SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
        isMusic = !isMusic;
        SetMusicButton(isMusic);
        SetMusicSlider(!isMusic ? 0 : 1);
		if(clickMusicButtonEvent != null) {
			clickMusicButtonEvent();
		}
    }
}
