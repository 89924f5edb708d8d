/*
 * Shows or hides the tutorial panel, its action button and message text, and the player's
 * joystick, weapon panel and attack button. Each setter skips references that are unassigned.
 * Awake hides the panel and the action button, so both start hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class StudyElementsUI : MonoBehaviour
{
	[Header("Study elements:")]
	public GameObject studyPanel = null;

	public Button actionButton = null;

	public Text studyPanelText = null;

	[Header("Player elements:")]
	public GameObject joystick = null;

	public GameObject weaponPanel = null;

	public Button attackButton = null;

	private void Awake()
	{
		SetActionButton(isActive: false);
		SetPanelActive(isActive: false);
	}

	public void SetPanelActive(bool isActive)
    {
		if (studyPanel)
        {
			studyPanel.gameObject.SetActive(isActive);
		}
	}

	public void SetActionButton(bool isActive)
	{
		if (actionButton)
		{
			actionButton.gameObject.SetActive(isActive);
		}
	}

	public void SetText(string messageText)
	{
		if (studyPanelText)
		{
			studyPanelText.text = messageText;
		}
	}

	/// <summary>
	/// One flag shows or hides all three player controls together.
	/// </summary>
	public void SetPlayerElements(bool isActive)
	{
		if (joystick)
		{
			joystick.SetActive(isActive);
		}
		if (weaponPanel)
		{
			weaponPanel.SetActive(isActive);
		}
		if (attackButton)
		{
			attackButton.gameObject.SetActive(isActive);
		}
	}
}
