/*
 * Runs a scene's menu states. Each state maps to panels of objects plus a time scale. SetGameState
 * shows the matching panel, hides the rest, applies that panel's time scale and then raises
 * setStateAction. The shop, pause, resume, restart and menu handlers either go through that method
 * or load scenes by build index relative to the active one. Start resets the time scale, hooks the
 * money texts to MoneyController events and enters Game state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class GamePanel {
	[HideInInspector]
	public 	string 		name;
    public 	MenuState 	state;
    public	GameObject[]	gameObjects;
    [Range(0.0f, 1.0f)]
    public	float 		timeScale 	= 1.0f;
}

public class GameManager : MonoBehaviour {
    private static GameManager instance;
    /// <summary>
    /// Falls back to searching the scene only when Awake has not set the field yet, for example
    /// when another object's Awake runs first.
    /// </summary>
    public static GameManager Instance {
		get {
            if(instance == null)
                instance = FindObjectOfType<GameManager>();
			
            return instance;
        }
    }

    [HideInInspector]
    public MenuState	state;
    public List<GamePanel> panels;
    protected GamePanel	currentPanel;

	public 	Text[] moneyText;
	public GameObject noMoneyPanel;

	public Action	openShopAction;
	public Action	startGameAction;
	public Action<bool>	pauseAction;
	public Action<MenuState>	setStateAction;
	
	int currentScenIndex = 2;
	
    void Awake(){
        instance = this;
		// Replaces the default 2 with the active scene's build index. OpenMenu loads the scene one
		// below it, so from index 3 it loads 2.
		currentScenIndex = SceneManager.GetActiveScene().buildIndex;
		
    }
    void Start () {
		// Resets the time scale, because a previous scene may have left it at a pause panel's
		// value such as 0.
		Time.timeScale = 1;
		if(moneyText.Length > 0)	{
			SetMoneyEvents();
		}

		SetGameState(MenuState.Game);
    }

    void SetMoneyEvents(){
        if(MoneyController.Instance) {
            MoneyController.Instance.addMoneyEvent += SetMoneyText;
            MoneyController.Instance.noMoneyEvent  += OpenNoMoneyPanel;
            // Subscribing comes first, so any event that AddMoney(0) raises already reaches
            // SetMoneyText.
            MoneyController.Instance.AddMoney(0);
        }
    }
    void SetMoneyText(int money){
		for (int i = 0; i < moneyText.Length; i++) {
			moneyText[i].text = money.ToString();
		}
    }
    void OpenNoMoneyPanel(){
        if(noMoneyPanel) {
			noMoneyPanel.SetActive(true);
        }
    }

    public void ResumeGame(){
        SetGameState(MenuState.Game);
    }
    public void OpenShop(){
        SetGameState(MenuState.Shop);
        if(openShopAction != null){
            openShopAction.Invoke();
		}
	}
    public void CloseShop(){
        SetGameState(MenuState.Game);
    }
    public void PauseButton(bool isPause){
		if(isPause) {
			SetGameState(MenuState.Pause);
			AdsManager.Instance.Show("pause");
		}
		else {
			SetGameState(MenuState.Game);
		}
		// Listeners run after the state and panels have changed, and they receive the requested
		// flag.
		if(pauseAction != null) {
			pauseAction.Invoke(isPause);
		}
	}
    public void OpenMenu(){
		SceneManager.LoadScene(currentScenIndex - 1);
    }
    public void RestartGame(){
		SceneManager.LoadScene(currentScenIndex);
	}

    public void SetGameState(MenuState _state){
        state = _state;

        int length = panels.Count;
        // Every non-matching panel is hidden before the match is shown, so an object listed both
        // in the new panel and in another one ends up active. If several panels share the state,
        // the last one becomes currentPanel. If none does, currentPanel keeps the previous panel,
        // whose objects are then turned back on.
        for (int i = 0; i < length; i++){
            bool show = panels[i].state == state;
            if(show){
                currentPanel = panels[i];
            }
            else {
                for (int j = 0; j < panels[i].gameObjects.Length; j++){
                    if(panels[i].gameObjects[j] != null)    
						panels[i].gameObjects[j].SetActive(false);
                }
            }
        }
        if(currentPanel != null){
			for (int i = 0; i < currentPanel.gameObjects.Length; i++)	{
				if(currentPanel.gameObjects[i] != null){
					currentPanel.gameObjects[i].SetActive(true);
                }
            }
            // Example: a pause panel with timeScale 0 stops all Time.deltaTime-driven movement
            // until a Game panel at 1 is shown.
            Time.timeScale = currentPanel.timeScale;
        }
		if(setStateAction != null)	{
			setStateAction.Invoke(state);
		}
    }
}
