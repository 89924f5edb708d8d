/*
 * Drives the menu and game screens. SetMenuState records the previous state, shows only the panel
 * matching the new state, applies that panel's time scale and broadcasts the state through
 * setStateAction, which the sound manager listens to. Awake picks the starting state from the
 * scene name and from an "openShop" PlayerPrefs flag that game-scene buttons set before they load
 * the menu scene, then wires the shop callbacks. Button handlers send analytics events tagged with
 * the current menu, usually before they update it, and load scenes asynchronously. Money labels
 * subscribe to MoneyController once it exists.
 */
using AnalyticsPack;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Awake assigns it without a check, so the MenuManager that wakes last becomes the cached
	/// instance.
	/// </summary>
	private static MenuManager instance;
	[HideInInspector]
	public MenuState state;
	[HideInInspector]
	public MenuState prevState;
	/// <summary>
	/// Each entry lists the objects to show for one MenuState. If several entries share a state,
	/// only the last of them is activated.
	/// </summary>
	public List<Panel> panels;
	protected Panel currentPanel;
	public Text[] moneyText;
	public GameObject loadingPanel;
	/// <summary>
	/// The active scene name in lower case, compared with "game" to tell the gameplay scene from
	/// the menu scene.
	/// </summary>
	private string sceneName = string.Empty;
	public Action openShopAction;
	public Action continueGameAction;
	public Action openMissionsAction;
	public Action<bool> pauseAction;
	public Action<MenuState> setStateAction;
	/// <summary>
	/// The 0.5 s interval polls for MoneyController. The 5 s loading wait counts scaled time, so it
	/// stalls while Time.timeScale is 0.
	/// </summary>
	private YieldInstruction yi = new WaitForSeconds(0.5f);
	private YieldInstruction yiLoading = new WaitForSeconds(5);

	// Singleton
	public static MenuManager Instance {
		// Searches the scene when it is called before Awake, or after the cached object is
		// destroyed, since Unity's null check is true for destroyed objects.
		get {
			if (instance == null) {
				instance = FindObjectOfType<MenuManager>();
			}
			return instance;
		}
	}

	public ShopController shopController;

	#region Funcs For Analytics

	public void TapEnableCheats(bool left) {
		// Do Nothing
	}

	public void _FlurryEvent(string eventName)
	{
		// Do Nothing
	}

	public void TapPlayGame() {
		Analytics.Instance.events.TapPlayGame(Analytics.Instance.currentMenu);
	}

	public void TapShop() {
		Analytics.Instance.events.TapShop(Analytics.Instance.currentMenu);
	}


	/// <summary>
	/// Logs the tap against the menu being left, then records the main menu as current.
	/// </summary>
	public void TapMainMenu () {
		Analytics.Instance.events.TapMainMenu(Analytics.Instance.currentMenu);
		Analytics.Instance.currentMenu = Menu.MainMenu;
	}

	public void OpenSettings() {
		Analytics.Instance.events.Settings(Analytics.Instance.currentMenu);
		Analytics.Instance.currentMenu = Menu.SettingsWindow;
	}

	public void SendPrivacyPolicy() {
		Analytics.Instance.events.TapPrivacyPolicy(Analytics.Instance.currentMenu);
	}
	public void SendYoutube() {
		Analytics.Instance.events.TapYouTube(Analytics.Instance.currentMenu);
	}
	public void SendCrosspromo() {
		Analytics.Instance.events.TapCrosspromo(Analytics.Instance.currentMenu);
	}
	public void SendMoreGames() {
		Analytics.Instance.events.TapMoreGames(Analytics.Instance.currentMenu);
	}
	public void SendRateGame() {
		Analytics.Instance.events.TapRateGame(Analytics.Instance.currentMenu);
	}


	#endregion


	private void Awake()
	{
		instance = this;
		sceneName = SceneManager.GetActiveScene().name.ToLower();
		if (sceneName.Equals("game")) {
			SetMenuState(MenuState.Game);
			Analytics.Instance.currentMenu = Menu.GameWindow;
			if(shopController) {
				shopController.Initialize();
			}
		}
		else {
			// A value of 1 stays stored here. OpenMenu and OpenMenuAfterLose set it back to 0
			// before the menu scene loads.
			if (PlayerPrefs.HasKey("openShop") && PlayerPrefs.GetInt("openShop") == 1) {
				OpenShop();
			}
			else {
				SetMenuState(MenuState.FirstScreen);
				Analytics.Instance.currentMenu = Menu.MainMenu;
			}
		}
		// Removed in OnDestroy. A clear-prefs request wipes the save data and reloads scene 0
		// through CleanAndRestart.
		_DevToDev.OnClearPrefs += CleanAndRestart;
		if (loadingPanel) {
			loadingPanel.SetActive(false);
		}
		if(shopController)
		{
			// Wiring happens after the initial state is set, so an OpenShop call made above in
			// this Awake reaches shopController.OpenShop only from Start, once every Awake has run.
			openShopAction += shopController.OpenShop;
			// Shop buttons route back here for the main menu, play, back to the first screen, and
			// continuing a round.
			shopController.openMenuAction += OpenMenu;
			shopController.playAction += StartGame;
			shopController.prevPanelAction += OpenFirstStartScreen;
			shopController.continueGameAction += CloseShopFromGame;
		}
	}

	void Start () {
		// Time.timeScale survives scene loads, so a pause left by the previous scene is undone
		// here. This also overrides the panel scale applied in Awake.
		Time.timeScale = 1;
		if(state == MenuState.Shop && openShopAction != null) {
			openShopAction();
		}
		if(moneyText.Length > 0) {
			if(MoneyController.Instance) {
				SetMoneyEvents();
			}
			else {
				// MoneyController may not exist yet, so the labels subscribe once the polling
				// finds it.
				StartCoroutine(SignCoroutine());
			}
		}
	}

	/// <summary>
	/// Paired with OnDisable, so an inactive manager records no ad impressions.
	/// </summary>
	void OnEnable() {
		AdvertisingPack.Advertising.Interstitial.OnImpression += OnImpression;
	}

	void OnDisable() {
		AdvertisingPack.Advertising.Interstitial.OnImpression -= OnImpression;
	}

	public void OnImpression () {
		Analytics.Instance.events.Impression(Analytics.Instance.currentMenu);
	}

	private IEnumerator SignCoroutine() {
		while (!MoneyController.Instance) {
			yield return yi;
		}
		SetMoneyEvents();
	}

	/// <summary>
	/// Mutes the main camera's AudioListener and shows the overlay for the wait, then restores
	/// both. Camera.main needs an AudioListener at both points.
	/// </summary>
	private IEnumerator LoadingCoroutine () {
		Camera.main.GetComponent<AudioListener>().enabled = false;
		if (loadingPanel) {
			loadingPanel.SetActive(true);
		}
		yield return yiLoading;
		if (loadingPanel) {
			loadingPanel.SetActive(false);
		}
		Camera.main.GetComponent<AudioListener>().enabled = true;
	}

	/// <summary>
	/// AddMoney(0) leaves the balance unchanged but saves and fires addMoneyEvent, so the labels
	/// show the current balance at once.
	/// </summary>
	private void SetMoneyEvents() {
		MoneyController.Instance.addMoneyEvent += SetMoneyText;
		MoneyController.Instance.AddMoney(0);
	}

	private void SetMoneyText(int money) {
		for (int i = 0; i < moneyText.Length; i++) {
			if(moneyText[i]) {
				moneyText[i].text = money.ToString();
			}
		}
	}
		
	private void OnDestroy() {
		_DevToDev.OnClearPrefs -= CleanAndRestart;
	}

	// SHOP
	public void OpenShop () {
		if(SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		SetMenuState(MenuState.Shop);
		if(openShopAction != null) {
			openShopAction();
		}
		Analytics.Instance.currentMenu = Menu.ShopWindow;
	}

	public void CloseShop () {
		if (SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		SetMenuState(MenuState.FirstScreen);
		// Saving after the state change keeps shop purchases on disk.
		SaveShopData();
	}

	/// <summary>
	/// Called through the shop's continue action. It plays no click sound and returns straight to
	/// gameplay.
	/// </summary>
	public void CloseShopFromGame () {
		SetMenuState(MenuState.Game);
		SaveShopData();
	}

	private void SaveShopData () {
		if(SaveManager.Instance) {
			SaveManager.Instance.SaveData();
		}
	}

	// MENU
	public void OpenFirstStartScreen () {
		TapMainMenu();
		SetMenuState(MenuState.FirstScreen);
	}

	public void OpenMissionsPanel () {
		SetMenuState(MenuState.Missions);
		if(openMissionsAction != null) {
			openMissionsAction();
		}
	}
	// GAME
	public void StartGame () {
		// Saves before the scene changes, then shows the Loading panel while "game" loads
		// asynchronously.
		SaveShopData();
		TapPlayGame();
		Analytics.Instance.events.StartLevel(1, -1);
		SetMenuState(MenuState.Loading);
		SceneManager.LoadSceneAsync("game");
	}

	/// <summary>
	/// Pays the resurrection and carries on the round with everything kept (ContinueGame); short of
	/// coins, MoneyController raises noMoneyEvent and nothing else happens.
	/// </summary>
	public void BuyRessurrrection (int price) {
		if(MoneyController.Instance && MoneyController.Instance.BuyItem(price)) {
			ContinueGame();
		}
	}

	/// <summary>
	/// The loading overlay runs alongside. continueGameAction listeners are told only after the
	/// state is Game.
	/// </summary>
	public void ContinueGame () {
		StartCoroutine(LoadingCoroutine());
		SetMenuState(MenuState.Game);
		if(continueGameAction != null) {
			continueGameAction();
		}
	}

	public void DeleteAllAndContinue () {
		//remove all health potions, then reload the scene
		if (loadingPanel) {
			loadingPanel.SetActive(true);
		}
		if(SaveManager.Instance) {
			ConsumableData cd;
			// Zeroes every consumable whose name contains both "POTION" and "HEALTH" in any case,
			// saves, then reloads the current scene by build index.
			for (int i = 0; i < SaveManager.Instance.saveCell.Consumables.Length; i++) {
				cd = SaveManager.Instance.saveCell.Consumables[i];
				if(cd.name.ToUpper().Contains("POTION")
				   && cd.name.ToUpper().Contains("HEALTH")) {
					cd.amount = 0;
					if(GameIntreface.Instance) {
						GameIntreface.Instance.SetHealthPotion(cd.amount);
					}
				}
			}
			SaveManager.Instance.SaveData();
		}
		// Reloading by build index works whichever scene is active.
		SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// Handler for the clear-prefs hook: it wipes the save and loads the scene at build index 0.
	/// </summary>
	private void CleanAndRestart () {
		if (SaveManager.Instance) {
			SaveManager.Instance.ClearData();
		}
		SceneManager.LoadSceneAsync(0);
	}

	public void PauseButton (bool isPause) {
		if (SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		// Pausing logs against the current menu, switches to the pause window and state, and shows
		// the "pause" ad. Resuming mirrors this back to the game window. pauseAction fires with
		// the flag in both cases.
		if (isPause) {
			Analytics.Instance.events.TapPause(Analytics.Instance.currentMenu);
			Analytics.Instance.currentMenu = Menu.PauseWindow;
			SetMenuState(MenuState.Pause);
			AdsManager.Instance.Show("pause");
		}
		else {
			Analytics.Instance.events.TapResume(Analytics.Instance.currentMenu);
			Analytics.Instance.currentMenu = Menu.GameWindow;
			SetMenuState(MenuState.Game);
		}
		if(pauseAction != null) {
			pauseAction(isPause);
		}
	}

	public void OpenMinimap (bool isMinimap) {
		if (isMinimap) {
			SetMenuState(MenuState.Minimap);
		}
		else {
			SetMenuState(MenuState.Game);
		}
	}

	public void OpenQuests () {
		SetMenuState(MenuState.Quest);
	}

	/// <summary>
	/// Example: Game → OpenQuests → CloseQuests returns to Game. Any other transition in between is
	/// what gets undone instead.
	/// </summary>
	public void CloseQuests () {
		SetMenuState(prevState);
	}
		
	public void OpenMenu () {
		if (SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		// In the game scene, the round is ended through LoadMenuCoroutine. In the menu scene, only
		// the state changes.
		if (sceneName.Equals("game")) {
			Analytics.Instance.events.TapMainMenu(Analytics.Instance.currentMenu);
			PlayerPrefs.SetInt("openShop", 0);
			StartCoroutine(LoadMenuCoroutine());
		}
		else {
			SetMenuState(MenuState.FirstScreen);
		}
	}

	public void OpenMenuAfterLose () {
		if (SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		Analytics.Instance.events.TapMainMenu(Analytics.Instance.currentMenu);
		PlayerPrefs.SetInt("openShop", 0);
		if (loadingPanel) {
			loadingPanel.SetActive(true);
		}
		SceneManager.LoadSceneAsync("menu");
	}

	/// <summary>
	/// A flag of 1 makes the menu scene's Awake open the shop.
	/// </summary>
	public void OpenShopFromGame () {
		if (SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		Analytics.Instance.events.TapShop(Analytics.Instance.currentMenu);
		PlayerPrefs.SetInt("openShop", 1);
		StartCoroutine(LoadMenuCoroutine());
	}

	public void OpenShopAfterLose () {
		if (SoundManager.Instance) {
			SoundManager.Instance.PlayOneShotSound(SoundType.CLICK_BUTTON);
		}
		Analytics.Instance.events.TapShop(Analytics.Instance.currentMenu);
		if (loadingPanel) {
			loadingPanel.SetActive(true);
		}
		PlayerPrefs.SetInt("openShop", 1);
		SceneManager.LoadSceneAsync("menu");
	}

	/// <summary>
	/// Ends the weapon round and tells stop-round listeners before waiting 2 s of real time. That
	/// wait passes even when the time scale is 0, as it is under a paused panel.
	/// </summary>
	private IEnumerator LoadMenuCoroutine () {
		if (loadingPanel) {
			loadingPanel.SetActive(true);
		}
		if(WeaponController.Instance) {
			WeaponController.Instance.EndRound();
		}
		if(PlayerController.Instance && PlayerController.Instance.stopRoundAction != null) {
			PlayerController.Instance.stopRoundAction();
		}
		yield return new WaitForSecondsRealtime(2);
		SceneManager.LoadSceneAsync("menu");
	}
		
	public void RestartGame () {
		SceneManager.LoadSceneAsync("game");
	}
		
		
	public void SetMenuState (MenuState _state) {
		// Overwritten even when the state does not change.
		prevState = state;
		state = _state;
		int count = panels.Count;
		for (int i = 0; i < count; i++) {
			// A matching panel is only remembered here. Its objects are turned on after the loop,
			// so an object that is also listed in a hidden panel ends up active.
			bool show = panels[i].state == state;
			if (show) {
				currentPanel = panels[i];
			}
			else {
				foreach (var gameObject in panels[i].gameObjects) {
					if(gameObject != null) {
						gameObject.SetActive(false);
					}
				}
			}
		}
		// When no panel matches, currentPanel still refers to the previous match, so its objects
		// and time scale are applied again. It is null only before the first match.
		if(currentPanel != null) {
			foreach (var gameObject in currentPanel.gameObjects) {
				if(gameObject != null) {
					gameObject.SetActive(true);
				}
			}
			// A scale of 0 stops scaled time, including WaitForSeconds in LoadingCoroutine.
			Time.timeScale = currentPanel.timeScale;
		}
		if(setStateAction != null) {
			setStateAction(state);
		}
	}
}

/// <summary>
/// One screen: the objects shown for a state and the time scale applied while that state is
/// current.
/// </summary>
[Serializable]
public class Panel {
	[HideInInspector]
	public string name;
	public MenuState state;
	public GameObject[] gameObjects;
	/// <summary>
	/// The 0..1 range is enforced only in the Inspector.
	/// </summary>
	[Range(0, 1)]
	public float timeScale = 1;

}
