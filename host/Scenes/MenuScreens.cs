/*
 * Fills the first screen and the settings window with their controls and wires each one to the
 * menu manager or to its own component. Buttons made through the local Button helper get a
 * localized label, while those made directly with Make.Button keep a fixed one. Two volume panels,
 * SoundPanel and SettingsManager, are built side by side and share one set of on and off sprites.
 * The missions panel is registered as a menu state here, so MenuShops can find it by name later. A
 * SoundManager gets a looping music source, two sound sources, a one-shot source and blank clips
 * for each state and sound type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The menu's screens and settings: sound and music, language, licence, links, missions.</summary>
    public static class MenuScreens
    {
        /// <summary>
        /// One text serves all three licence fields: the licence panel, the sound panel and the
        /// volume settings.
        /// </summary>
        const string License = "Fonts, sounds and music are used under the licences of their authors.";

        public static void Build(Transform canvas, MenuManager menu, GameObject firstScreen)
        {
            Transform first = firstScreen.transform;
            // The play button comes from MenuScene with a plain label, so its Text child is
            // localized here.
            first.Find("PlayButton/Text").gameObject.AddComponent<TextLocalizator>();

            // Links on the first screen: each reports its tap; YouTube opens the channel of the remote settings.
            Button youtube = Make.Button("YouTubeButton", first, menu.SendYoutube);
            // Both the menu's SendYoutube and this component's OpenUrlYouTube are listeners on the
            // same button.
            youtube.onClick.AddListener(youtube.gameObject.AddComponent<YouTubeButton>().OpenUrlYouTube);
            Make.Button("CrosspromoButton", first, menu.SendCrosspromo);
            Make.Button("MoreGamesButton", first, menu.SendMoreGames);
            Make.Button("RateGameButton", first, menu.SendRateGame);

            // The licence: its open button and its panel.
            LicenseManager license = Make.Add<LicenseManager>("License", first);
            license.license = License;
            license.LicensePanel = Make.Ui("LicensePanel", license.transform);
            license.licenseText = Make.Text("LicenseText", license.LicensePanel.transform);
            // The same ViewLicense method closes the panel when passed false and opens it when
            // passed true.
            Button("CloseLicenseButton", license.LicensePanel.transform, () => license.ViewLicense(false), "CLOSE");
            license.OpenLicenseButton = Button("OpenLicenseButton", license.transform, () => license.ViewLicense(true), "LICENSE");

            // The settings window: sound and music, language, privacy policy. Its components sit on the
            // always-active "Settings" so they wake with the scene; the window opens over the first screen.
            GameObject settings = Make.Ui("Settings", first);
            GameObject window = Make.Ui("SettingsWindow", settings.transform, false);
            // Besides the menu's OpenSettings, this listener is what makes the window active.
            Button("SettingsButton", first, menu.OpenSettings, "SETTINGS").onClick.AddListener(() => window.SetActive(true));
            // Closing the window hides it and also calls menu.TapMainMenu.
            Button("CloseSettingsButton", window.transform, () => window.SetActive(false), "CLOSE").onClick.AddListener(menu.TapMainMenu);
            Make.Button("PrivacyPolicyButton", window.transform, menu.SendPrivacyPolicy);

            // The sliders and buttons this panel drives live in the window, while the panel itself
            // stays on its parent.
            SoundPanel soundPanel = settings.AddComponent<SoundPanel>();
            soundPanel.SoundSlider = Make.Ui("SoundSlider", window.transform).AddComponent<Slider>();
            soundPanel.MusicSlider = Make.Ui("MusicSlider", window.transform).AddComponent<Slider>();
            // No click handler is given here; the button and its image are only handed to
            // SoundPanel.
            soundPanel.SoundButton = Button("SoundButton", window.transform, null, "SOUND");
            soundPanel.SoundButtonImage = soundPanel.SoundButton.GetComponent<Image>();
            soundPanel.SoundOn = Make.Sprite("sound_on");
            soundPanel.SoundOff = Make.Sprite("sound_off");
            soundPanel.MusicButton = Button("MusicButton", window.transform, null, "MUSIC");
            soundPanel.MusicButtonImage = soundPanel.MusicButton.GetComponent<Image>();
            soundPanel.MusicOn = Make.Sprite("music_on");
            soundPanel.MusicOff = Make.Sprite("music_off");
            soundPanel.licenseText = Make.Text("SoundLicenseText", window.transform);
            soundPanel.license = License;

            LocalizationManager languages = settings.AddComponent<LocalizationManager>();
            languages.EnglishButton = Make.Button("EnButton", window.transform, null, "EN");
            languages.ChinaButton = Make.Button("ZhButton", window.transform, null, "中文");
            // Each language button's own Image becomes its target graphic.
            languages.EnglishButton.targetGraphic = languages.EnglishButton.GetComponent<Image>();
            languages.ChinaButton.targetGraphic = languages.ChinaButton.GetComponent<Image>();

            // The volume settings' own sliders and buttons, writing the same PlayerPrefs keys.
            GameObject volume = Make.Ui("VolumeSettings", window.transform);
            SettingsManager settingsManager = volume.AddComponent<SettingsManager>();
            settingsManager.soundSlider = Make.Ui("SettingsSoundSlider", volume.transform).AddComponent<Slider>();
            settingsManager.musicSlider = Make.Ui("SettingsMusicSlider", volume.transform).AddComponent<Slider>();
            settingsManager.soundButtonImage = Make.Button("SettingsSoundButton", volume.transform, settingsManager.SoundButtonClick).GetComponent<Image>();
            settingsManager.musicButtonImage = Make.Button("SettingsMusicButton", volume.transform, settingsManager.MusicButtonClick).GetComponent<Image>();
            // Reuses SoundPanel's sprites, so both volume panels show the same icons.
            settingsManager.soundSpriteOn = soundPanel.SoundOn;
            settingsManager.soundSpriteOff = soundPanel.SoundOff;
            settingsManager.musicSpriteOn = soundPanel.MusicOn;
            settingsManager.musicSpriteOff = soundPanel.MusicOff;
            settingsManager.licensesText = Make.Text("LicensesText", volume.transform, License);

            // The missions screen.
            Button("MissionsButton", first, menu.OpenMissionsPanel, "MISSIONS");
            // Parented to the canvas, not the first screen, and registered as the Missions state;
            // MenuShops.Build looks it up by this name before making another.
            GameObject missions = Make.Ui("MissionsPanel", canvas, false);
            Button("BackButton", missions.transform, menu.OpenFirstStartScreen, "BACK");
            // MenuScene created menu.panels before calling this method, so Add appends to that
            // list.
            menu.panels.Add(MenuScene.Panel(MenuState.Missions, missions));

            // The scene switcher.
            Button next = Make.Button("NextSceneButton", canvas, null);
            // The button gets no handler from Make.Button; SceneSwaper.NextScene, on the same
            // object, is added after.
            next.onClick.AddListener(next.gameObject.AddComponent<SceneSwaper>().NextScene);

            // Music for each menu state and the one-shot sounds.
            SoundManager sound = Make.Add<SoundManager>("SoundManager");
            sound.musicSource = Make.Add<AudioSource>("Music", sound.transform);
            // Only the music loops; the two sound sources and the one-shot source keep
            // AudioSource's default of not looping.
            sound.musicSource.loop = true;
            sound.soundSources = new[] { Make.Add<AudioSource>("Sound1", sound.transform), Make.Add<AudioSource>("Sound2", sound.transform) };
            sound.playerOneShotSoundSource = Make.Add<AudioSource>("OneShot", sound.transform);
            sound.soundPanel = soundPanel;
            // One clip is shared by the first screen and the missions state.
            AudioClip menuMusic = Clip("menu_music", 60f);
            sound.musicForPanel = new List<PanelMusic>
            {
                new PanelMusic { state = MenuState.FirstScreen, clip = menuMusic },
                new PanelMusic { state = MenuState.Missions, clip = menuMusic },
                new PanelMusic { state = MenuState.Shop, clip = Clip("shop_music", 60f) },
                new PanelMusic { state = MenuState.Loading, clip = Clip("loading_music", 10f) },
            };
            // Two one-shot sound types, each with a blank clip lasting a fraction of a second.
            sound.soundsForGame = new List<Sounds>
            {
                new Sounds { type = SoundType.CLICK_BUTTON, clip = Clip("click", 0.3f) },
                new Sounds { type = SoundType.BUY_ITEM, clip = Clip("buy", 0.5f) },
            };
        }

        /// <summary>A button whose label is localized.</summary>
        static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string label)
        {
            Button b = Make.Button(name, parent, onClick, label);
            // Expects the button to have a child named Text holding its label.
            b.transform.Find("Text").gameObject.AddComponent<TextLocalizator>();
            return b;
        }

        static AudioClip Clip(string name, float seconds)
        {
            // Makes a blank mono clip at 44100 Hz, not streamed, with seconds times 44100 samples
            // truncated to an int. For example, 0.3 seconds gives 13230 samples and 60 seconds
            // gives 2646000.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
