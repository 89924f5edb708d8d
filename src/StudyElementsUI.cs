using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial overlay; both the panel and its action button start hidden until a script shows them.
/// </summary>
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
		if ((bool)studyPanel)
        {
			studyPanel.gameObject.SetActive(isActive);
		}
	}

	public void SetActionButton(bool isActive)
	{
		if ((bool)actionButton)
		{
			actionButton.gameObject.SetActive(isActive);
		}
	}

	public void SetText(string messageText)
	{
		if ((bool)studyPanelText)
		{
			studyPanelText.text = messageText;
		}
	}

	/// <summary>
	/// Shows or hides the joystick, weapon panel and attack button together, e.g. while a tutorial
	/// step holds control.
	/// </summary>
	public void SetPlayerElements(bool isActive)
	{
		if ((bool)joystick)
		{
			joystick.SetActive(isActive);
		}
		if ((bool)weaponPanel)
		{
			weaponPanel.SetActive(isActive);
		}
		if ((bool)attackButton)
		{
			attackButton.gameObject.SetActive(isActive);
		}
	}
}
