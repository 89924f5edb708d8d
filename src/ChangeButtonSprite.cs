/*
 * Polls player state every half second and gives the button an on or off look: a sprite swap when
 * two different sprites are set, otherwise a colour tint. Which state is read depends on
 * buttonType. For REBOUND the button is also clickable only while stamina covers a roll. Polling
 * starts in OnEnable and stops in OnDisable, and both happen only when buttonImage is assigned.
 */
using System.Collections;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

public class ChangeButtonSprite : MonoBehaviour
{
	public Image buttonImage = null;

	public Sprite spriteOn = null;

	public Sprite spriteOff = null;

	public Color clrOn = Color.white;

	public Color clrOff = Color.white;

	public ButtonType buttonType = ButtonType.SPRINT;

	private Image currentbuttonImage = null;

	private Button button = null;

	/// <summary>
	/// One wait object is created once and reused by every poll, so each loop step waits half a
	/// second without building a new wait.
	/// </summary>
	private YieldInstruction yi = new WaitForSeconds(0.5f);

	private Coroutine coroutine = null;

	/// <summary>
	/// meleeCombatInput and lockOn are looked up on the player the first time they are needed and
	/// then cached; while still null, the lookup is retried on each poll.
	/// </summary>
	private vMeleeCombatInput meleeCombatInput = null;

	private vLockOn lockOn = null;

	private void OnEnable()
    {
		currentbuttonImage = GetComponent<Image>();
		button = GetComponent<Button>();
		if (buttonImage)
        {
			if (spriteOn)
            {
				buttonImage.sprite = spriteOn;
            }
			coroutine = StartCoroutine(CheckButton());
		}
	}

	private void OnDisable()
    {
		if (buttonImage)
        {
			// This mirrors the guard in OnEnable, which starts the coroutine only when buttonImage
			// is set.
			StopCoroutine(coroutine);
			coroutine = null;
		}
	}

	private IEnumerator CheckButton()
    {
		// isActive starts true and keeps its last value whenever the player or component is
		// missing, so the button shows its on look until state can be read.
		bool isActive = true;
		while (true)
        {
            yield return yi;
			switch (buttonType)
            {
				case ButtonType.SPRINT:
					if (vThirdPersonController.instance)
                    {
						isActive = !vThirdPersonController.instance.isSprinting;
					}
					break;
				case ButtonType.DEFENSE:
					if (vThirdPersonController.instance)
                    {
						if (meleeCombatInput == null)
                        {
							meleeCombatInput = vThirdPersonController.instance.GetComponent<vMeleeCombatInput>();
						}
						if (meleeCombatInput != null)
                        {
							isActive = !meleeCombatInput.isBlocking;
						}
					}
					break;
				case ButtonType.TARGET:
					if (vThirdPersonController.instance)
                    {
						if (lockOn == null)
                        {
							lockOn = vThirdPersonController.instance.GetComponent<vLockOn>();
						}
						if (lockOn != null)
                        {
							// Active, with the on look, while no target is locked.
							isActive = !(lockOn.currentTarget != null);
						}
					}
					break;
				case ButtonType.REBOUND:
					// Stamina comes from the third-person instance when present, else from the
					// game controller's current controller.
					if (vThirdPersonController.instance || vGameController.instance.currentController)
                    {
						if (vThirdPersonController.instance)
                        {
							// Example: rollStamina 20 and currentStamina 15 give false, so the
							// image stops taking raycasts and the Button is non-interactable until
							// stamina reaches 20.
							isActive = (vThirdPersonController.instance.rollStamina <= vThirdPersonController.instance.currentStamina);
						}
						else
                        {
							isActive = (vGameController.instance.currentController.rollStamina <= vGameController.instance.currentController.currentStamina);
						}
						if (currentbuttonImage)
                        {
							currentbuttonImage.raycastTarget = isActive;
						}
						if (button)
                        {
							button.interactable = isActive;
						}
					}
					break;
			}
			if (buttonImage)
            {
				// A sprite swap needs two distinct sprites; with one missing or both the same,
				// clrOn and clrOff are applied instead.
				if (spriteOn && spriteOff && spriteOn != spriteOff)
                {
					buttonImage.sprite = ((!isActive) ? spriteOff : spriteOn);
				}
				else
                {
					buttonImage.color = ((!isActive) ? clrOff : clrOn);
				}
			}
		}
	}
}
