/*
 * Lets the player choose English or Chinese with two buttons and highlights the chosen one. Awake
 * reads the stored language from GameController, falls back to English for any other value, wires
 * the click listeners and paints the buttons. Each click forwards the choice to GameController and
 * repaints.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour {
	public Button EnglishButton;
	public Button ChinaButton;
	private Languages currentLanguage;

	private Color colorNotActive = Color.gray;
	private Color colorActive = Color.white;

	private void Awake() {
		if (GameController.Instance) {
			currentLanguage = GameController.Instance.language;
			if (currentLanguage != Languages.EN && currentLanguage != Languages.ZH) {
				currentLanguage = Languages.EN;
			}
		}

		if (EnglishButton) {
			EnglishButton.onClick.AddListener(SetEnglish);
		}

		if (ChinaButton) {
			ChinaButton.onClick.AddListener(SetChina);
		}

		SetButtons();
	}

	private void SetEnglish() {
		// Without a GameController the click does nothing, and the buttons are not repainted.
		if (GameController.Instance) {
			GameController.Instance.ChangeLanguage(Languages.EN);
			currentLanguage = Languages.EN;
			SetButtons();
		}
	}

	private void SetChina() {
		if (GameController.Instance) {
			GameController.Instance.ChangeLanguage(Languages.ZH);
			currentLanguage = Languages.ZH;
			SetButtons();
		}
	}

	private void SetButtons() {
		// A language other than ZH or EN leaves both button colors as they are.
		switch (currentLanguage) {
			case Languages.ZH:
				if (EnglishButton) {
					EnglishButton.image.color = colorNotActive;
				}
				if (ChinaButton) {
					ChinaButton.image.color = colorActive;
				}
				break;
			case Languages.EN:
				if (EnglishButton) {
					EnglishButton.image.color = colorActive;
				}
				if (ChinaButton) {
					ChinaButton.image.color = colorNotActive;
				}
				break;
		}
	}
}
