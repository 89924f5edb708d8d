/*
 * Shows a penalty-point count in a text label and shows or hides its panel. Each method does
 * nothing when its target is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PenaltyPointsUI : MonoBehaviour {
	public GameObject penaltyPanel;
	public Text penaltyText;

	private void Awake() {

	}

	private void Start() {

	}

	public void SetPenaltyPoints(int points) {
		if (penaltyText) {
			penaltyText.text = "PENALTY POINTS: " + points.ToString();
		}
	}

	public void DeactivatePanel() {
		if (penaltyPanel) {
			penaltyPanel.SetActive(false);
		}
	}

	public void ActivatePanel() {
		if (penaltyPanel) {
			penaltyPanel.SetActive(true);
		}
	}
}
