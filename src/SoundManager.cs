/*
 * Plays music for each menu state and sound effects by type, using dictionaries that Awake builds
 * from the Inspector lists, keeping the first entry for each key. Start subscribes to
 * MenuManager's state changes, so each transition can switch the music track. It also links the
 * sound panel, whose volume changes are saved to PlayerPrefs and applied to the sources. Effects
 * go to the first idle pooled source, to a dedicated one-shot source that restarts on every call,
 * or to a source the caller passes in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	// Singleton
	public static SoundManager Instance { get; private set; }

	//MUSIC
	[Header("Music:")]
	public List<PanelMusic> musicForPanel;
	[Header("Sounds:")]
	public List<Sounds> soundsForGame;
	private MenuState currentState;
	//Audiosources
	[Header("Audiosources:")]
	public AudioSource musicSource;
	public AudioSource[] soundSources;
	public AudioSource playerOneShotSoundSource;
	private AudioClip clip;
	private AudioClip musicClip;
	private Dictionary<MenuState, AudioClip> musicDictionary = new Dictionary<MenuState, AudioClip>();
	private Dictionary<SoundType, AudioClip> soundDictionary = new Dictionary<SoundType, AudioClip>();
	private float soundVolume = 0.5f;
	private float musicVolume = 0.5f;
	[Header("Sound panel:")]
	public SoundPanel soundPanel;

	// INIT
	private void Awake () {
		// The first instance stays the singleton, and later ones destroy their GameObject.
		if (Instance != null) {
			Destroy(gameObject);
		}
		else {
			Instance = this;
		}
		// The first run stores the 0.5 defaults, and later runs read the saved values.
		if (!PlayerPrefs.HasKey("soundVolume")) {
			PlayerPrefs.SetFloat("soundVolume", soundVolume);
		}
		else {
			soundVolume = PlayerPrefs.GetFloat("soundVolume", 0.5f);
		}

		if (!PlayerPrefs.HasKey("musicVolume")) {
			PlayerPrefs.SetFloat("musicVolume", musicVolume);
		}
		else {
			musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.5f);
		}
		//MUSIC
		if (musicForPanel.Count > 0) {
			foreach (var item in musicForPanel) {
				// A duplicate state keeps its first clip, as sound types below do.
				if (!musicDictionary.ContainsKey(item.state)) {
					musicDictionary.Add(item.state, item.clip);
				}
			}
		}
		//SOUNDS
		if (soundsForGame.Count > 0) {
			foreach (var item in soundsForGame) {
				if (!soundDictionary.ContainsKey(item.type)) {
					soundDictionary.Add(item.type, item.clip);
				}
			}
		}
	}

	private void Start () {
		if(MenuManager.Instance) {
			currentState = MenuManager.Instance.state;
			MenuManager.Instance.setStateAction += SetMusicForPanel;
		}
		// Runs even without a MenuManager, in which case it uses the default MenuState value.
		SetMusicForPanel(currentState);
		if(soundPanel) {
			soundPanel.setMusicVolumeEvent += SaveMusic;
			soundPanel.setSoundVolumeEvent += SaveSound;
			// The volume events are already subscribed, so the slider calls below pass the stored
			// volumes to SaveMusic and SaveSound, possibly twice when the slider value also
			// changes.
			soundPanel.SetMusicButton(musicVolume > 0);
			soundPanel.SetMusicSlider(musicVolume);
			soundPanel.SetSoundButton(soundVolume > 0);
			soundPanel.SetSoundSlider(soundVolume);
		}
	}

	#region Music
	//Set music
	private void SetMusicForPanel (MenuState state) {
		// With no current clip, playback is forced. Otherwise a target clip with the same name
		// keeps playing without a restart, for example when two states share one track.
		bool setMusic = musicSource != null && musicSource.clip == null;
		// A state with no music entry leaves the current track playing.
		if (musicSource != null && musicDictionary.TryGetValue(state, out musicClip)) {
			if (setMusic || !musicSource.clip.name.Equals(musicClip.name)) {
				musicSource.Stop();
				musicSource.clip = musicClip;
				musicSource.Play();
			}
		}
	}
	#endregion

	/// <summary>
	/// Applies to every pooled source and the one-shot source, but not to sources passed to
	/// PlaySound(type, ref source).
	/// </summary>
	private void SaveSound (float volume) {
		soundVolume = volume;
		PlayerPrefs.SetFloat("soundVolume", soundVolume);
		if (soundSources.Length > 0) {
			foreach (var item in soundSources) {
				item.volume = soundVolume;
			}
		}
		if (playerOneShotSoundSource) {
			playerOneShotSoundSource.volume = soundVolume;
		}
	}

	private void SaveMusic (float volume) {
		musicVolume = volume;
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		if(musicSource) {
			musicSource.volume = musicVolume;
		}
	}

	//PLAY SOUNDS
	public void ClickButton() {
		PlayOneShotSound(SoundType.CLICK_BUTTON);
	}

	/// <summary>
	/// Uses the first source that is not playing, and drops the sound when all of them are busy.
	/// </summary>
	public void PlaySound (SoundType type) {
		if (soundSources.Length > 0 && soundDictionary.ContainsKey(type)) {
			clip = soundDictionary[type];
			if(clip != null) {
				foreach (var source in soundSources) {
					if (!source.isPlaying) {
						source.PlayOneShot(clip);
						break;
					}
				}
			}
		}
	}

	public void PlaySound (AudioClip clip) {
		if (soundSources.Length > 0 && clip != null) {
			foreach (var source in soundSources) {
				if (!source.isPlaying) {
					source.PlayOneShot(clip);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Stops the previous sound on this source, so rapid clicks cut each other off rather than
	/// overlap.
	/// </summary>
	public void PlayOneShotSound (SoundType type) {
		if (playerOneShotSoundSource && soundDictionary.ContainsKey(type)) {
			clip = soundDictionary[type];
			if(clip != null) {
				playerOneShotSoundSource.Stop();
				playerOneShotSoundSource.clip = clip;
				playerOneShotSoundSource.Play();
			}
		}
	}
	
	/// <summary>
	/// Plays on the caller's source and skips the pool's busy check.
	/// </summary>
	public void PlaySound(SoundType type, ref AudioSource source)
	{
		if(source != null && soundDictionary.ContainsKey(type)) {
			clip = soundDictionary[type];
			if(clip != null) {
				source.PlayOneShot(clip);
			}
		}
	}
    
}
