using System;
using UnityEngine;

/// <summary>
/// Keeps the chosen language across starts and hands a change on to the localized texts.
/// </summary>
public class GameController : MonoBehaviour {
	public static GameController Instance { get; private set; }
	public Languages language;
	public Action<Languages> changeLanguageAction;

	private void Awake() {
		Instance = this;
		language = (Languages)PlayerPrefs.GetInt("language", (int)language);
	}

	public void ChangeLanguage(Languages newLanguage) {
		language = newLanguage;
		PlayerPrefs.SetInt("language", (int)language);
		if (changeLanguageAction != null) {
			changeLanguageAction(language);
		}
	}
}
