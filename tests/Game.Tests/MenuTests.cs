/*
 * Drives the start menu through Play and checks what follows each action. It covers screen
 * switches and the analytics lines they log with the menu they happened in, and music that follows
 * the screen with volumes carried into the next Run. It also covers the chosen language, the
 * licence panel swapping with its open button, a channel button controlled by configuration, the
 * clear-prefs hook and the scene switcher. Several tests call Run twice on one Play. The second
 * run starts again at the menu and reads the prefs file the first run wrote, which is how
 * persistence is checked.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void ScreensSwitchAndReportTheirTapsWithTheCurrentMenu()
        {
            using (var play = new Play())
            {
                // Each tap is echoed in the output, followed by any analytics line it logs, which
                // names the menu that was open when the tap happened.
                string output = play.Run("tap SettingsButton", "tap PrivacyPolicyButton", "tap CloseSettingsButton",
                    "tap MissionsButton", "show MissionsPanel", "show FirstScreen", "tap BackButton", "show FirstScreen",
                    "tap CrosspromoButton", "tap MoreGamesButton", "tap RateGameButton", "tap ShopButton", "tap CloseShopButton", "show FirstScreen");
                // Opening settings is logged from MainMenu, while taps inside the settings window,
                // closing it included, report SettingsWindow.
                Assert.Contains("Analytics: Settings menu=MainMenu", output);
                Assert.Contains("Analytics: TapPrivacyPolicy menu=SettingsWindow", output);
                Assert.Contains("Analytics: TapMainMenu menu=SettingsWindow", output);
                // The missions panel shows a BACK text and hides the first screen. Going back logs
                // TapMainMenu from MainMenu and brings the first screen back.
                Assert.Matches("MissionsPanel: active[^\n]*BACK[^\n]*\n> show FirstScreen\nFirstScreen: not active", output);
                Assert.Matches("tap BackButton\nAnalytics: TapMainMenu menu=MainMenu[^\n]*\n> show FirstScreen\nFirstScreen: active", output);
                Assert.Contains("Analytics: TapCrosspromo menu=MainMenu", output);
                Assert.Contains("Analytics: TapMoreGames menu=MainMenu", output);
                Assert.Contains("Analytics: TapRateGame menu=MainMenu", output);
                // Closing the shop logs nothing between the two echoes and shows the first screen
                // again.
                Assert.Contains("> tap CloseShopButton\n> show FirstScreen\nFirstScreen: active", output);
            }
        }

        [Fact]
        public void MusicFollowsTheScreenAndTheVolumesAreKeptForTheNextStart()
        {
            using (var play = new Play())
            {
                // The two sound-page buttons take the sound volume and the music volume from 0.5
                // to 0.
                string output = play.Run("show SoundManager", "tap ShopButton", "show SoundManager", "tap ShopBackButton",
                    "tap SettingsButton", "tap SettingsSoundButton", "tap SoundButton", "tap MusicButton", "show SoundManager");
                // Music starts with the menu track at 0.5. The shop swaps in its own track, and
                // each tap's click plays as a one-shot at the sound volume.
                Assert.Contains("SoundManager: active at (0.00, 0.00, 0.00) Music plays menu_music at 0.5", output);
                Assert.Contains("Music plays shop_music at 0.5 OneShot plays click at 0.5", output);
                Assert.Contains("Music plays menu_music at 0 OneShot plays click at 0", output);
                // The volumes written to prefs are read as JSON text after the run.
                string prefs = File.ReadAllText(play.PrefsPath);
                Assert.Contains("\"musicVolume\": 0.0", prefs);
                Assert.Contains("\"soundVolume\": 0.0", prefs);

                // The second run must restore both volumes from prefs: the settings sliders read
                // 0, and both the loading scene's and the game scene's music play at 0.
                output = play.Run("tap SettingsButton", "show SettingsWindow", "tap PlayButton", "show SoundManager",
                    "wait 3", "show SoundManager", "tap PauseButton", "show PausePanel");
                Assert.Contains("SoundSlider=0 MusicSlider=0", output);
                Assert.Contains("Music plays loading_music at 0", output);
                // The game's own SoundManager takes them too, through its pause panel's sliders.
                Assert.Contains("Music plays game_music at 0", output);
                Assert.Contains("Text=\"MUSIC\" SoundSlider=0 MusicSlider=0", output);
            }
        }

        [Fact]
        public void ChosenLanguageLocalizesTheTextsNowAndOnTheNextStart()
        {
            using (var play = new Play())
            {
                // The first show captures the default English texts; after ZhButton, the second
                // show must carry the translated ones, including the settings window's close text.
                string output = play.Run("show FirstScreen", "tap SettingsButton", "tap ZhButton", "show FirstScreen");
                Assert.Contains("Text=\"PLAY\" Text=\"LICENSE\" Text=\"SETTINGS\" Text=\"MISSIONS\"", output);
                Assert.Contains("Text=\"开始\" Text=\"许可\" Text=\"关闭\"", output);
                // The chosen language is kept in prefs as a number.
                Assert.Contains("\"language\": 4", File.ReadAllText(play.PrefsPath));

                // The next run starts in the saved language, so the first show is already
                // translated before EnButton switches back.
                output = play.Run("show FirstScreen", "tap SettingsButton", "tap EnButton", "show FirstScreen");
                Assert.Contains("Text=\"开始\" Text=\"许可\" Text=\"设置\" Text=\"任务\"", output);
                Assert.Contains("Text=\"PLAY\" Text=\"LICENSE\" Text=\"CLOSE\"", output);
            }
        }

        [Fact]
        public void LicenceSwapsWithItsOpenButton()
        {
            using (var play = new Play())
            {
                // Opening the licence hides its open button and closing it shows the button again.
                // Later the licence is opened, the shop is entered and left, and the panel must
                // end up closed.
                string output = play.Run("show LicensePanel", "tap OpenLicenseButton", "show LicensePanel", "show OpenLicenseButton",
                    "tap CloseLicenseButton", "show LicensePanel", "show OpenLicenseButton", "tap SettingsButton", "show SoundLicenseText",
                    "tap OpenLicenseButton", "tap ShopButton", "tap ShopBackButton", "show LicensePanel");
                // The open panel carries the licence text while the open button is hidden.
                Assert.Matches("LicensePanel: not active\n> tap OpenLicenseButton\n> show LicensePanel\nLicensePanel: active[^\n]*LicenseText=\"Fonts[^\n]*\n> show OpenLicenseButton\nOpenLicenseButton: not active", output);
                Assert.Contains("LicensePanel: not active\n> show OpenLicenseButton\nOpenLicenseButton: active", output);
                Assert.Contains("SoundLicenseText=\"Fonts, sounds and music", output);
                // EndsWith pins this check to the final show, after the round trip through the
                // shop.
                Assert.EndsWith("> show LicensePanel\nLicensePanel: not active\n", output);
            }
        }

        [Fact]
        public void YouTubeButtonOpensTheChannelOfTheSettings()
        {
            using (var play = new Play())
            {
                // The tap logs its analytics line and then opens the channel URL taken from the
                // configuration.
                string output = play.Run("tap YouTubeButton");
                Assert.Matches("Analytics: TapYouTube menu=MainMenu[^\n]*\nOpenURL https://example.invalid/channel", output);

                // UseBook rewrites the configuration text. With youtubeEnabled set to false, the
                // next Run hides the button.
                play.UseBook(text => text.Replace("\"youtubeEnabled\": true", "\"youtubeEnabled\": false"));
                Assert.Contains("YouTubeButton: not active", play.Run("show YouTubeButton"));
            }
        }

        [Fact]
        public void ClearPrefsHookResetsTheSaveAndPrefsAndRestartsOnce()
        {
            using (var play = new Play())
            {
                // Music is muted first, then the hook runs twice a second apart. After the second
                // reset the shop is opened to check that the consumables were seeded again.
                string output = play.Run("tap SettingsButton", "tap MusicButton", "devtodev clearprefs", "wait 1", "show MoneyText",
                    "devtodev clearprefs", "wait 1", "tap ShopButton", "tap ConsumablesTab", "show ConsumablesShopPanel");
                Assert.Contains("MoneyText=\"0\"", output);
                // The consumables are seeded again from the sheet, so the shops are set up.
                Assert.Contains("ConsumableName=\"HEALTH POTION\" ConsumableAmount=\"0/5\"", output);
                // No exception may show up during either reset.
                Assert.DoesNotContain("Exception", output);
                // The handler of the menu destroyed by the first reset must not run again.
                Assert.Equal(3, Regex.Matches(output, "Scene loaded: loading").Count);
                // Prefs are reset to the music volume of 0.5, undoing the mute.
                Assert.Contains("\"musicVolume\": 0.5", File.ReadAllText(play.PrefsPath));
                // The reset save has money 0, hero name PUPIL and the health potion at 0.
                string save = File.ReadAllText(play.SavePath);
                Assert.Contains("\"MONEY\":0", save);
                Assert.Contains("\"heroName\":\"PUPIL\"", save);
                Assert.Contains("\"Consumables\":[{\"name\":\"HEALTH POTION\",\"amount\":0,", save);
            }
        }

        [Fact]
        public void SceneSwitcherLoadsTheNextScene()
        {
            using (var play = new Play())
            {
                // The first tap loads the game scene at once. A second later, the second tap moves
                // on to the loading scene.
                string output = play.Run("tap NextSceneButton", "wait 1", "tap NextSceneButton");
                Assert.Contains("> tap NextSceneButton\nScene loaded: game", output);
                // Each [^>]* keeps its part of the match within one command's output, because
                // every echoed command starts with ">".
                Assert.Matches("Scene loaded: game[^>]*> wait 1[^>]*> tap NextSceneButton[^>]*Scene loaded: loading", output);
            }
        }
    }
}
