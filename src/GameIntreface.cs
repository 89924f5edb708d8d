/*
 * Runs the in-game HUD and exposes it through a static Instance set in Awake, so other code can
 * push health, stamina, money, potion counts and timed messages into it. Money updates arrive
 * through SetMoney, which Start subscribes to MoneyController's addMoneyEvent. Two coroutine
 * effects run here: a message that clears after a delay, and a quest button that blinks between
 * faint and full white. Starting either effect again stops the running one first, so only one of
 * each runs at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameIntreface : MonoBehaviour
{
	/// <summary>
	/// The instance that ran Awake most recently is the one exposed.
	/// </summary>
	public static GameIntreface Instance
	{
		get;
		private set;
	}

	public Text MoneyText = null;

	public Image HealthSlider = null;

	public Image StaminaSlider = null;

	public Text HealthPotionText = null;

	public Text EventText = null;

	[Header("Input buttons:")]
	public Button HealthPotionButton = null;

	public Image HealthPotionIcon = null;

	public Sprite[] HealthPotionSprites = new Sprite[0];

	public Button AttackButton = null;

	public Button DefenseButton = null;

	public Button RunButton = null;

	public Button FocusButton = null;

	[Header("Sensivity:")]
	public Slider SensitivitySlider = null;

	public Button SensitivityButton = null;

	[HideInInspector]
	public ChangeButtonSprite rubButtonChange = null;

	private Coroutine eventTextCoroutine = null;

	[Header("Game panel:")]
	public GameObject GamePanel = null;

	public WinLosePanel LosePanel = null;

	[Header("Quest button:")]
	public Button QuestPanelButton = null;

	public Image QuestButtonImage = null;

	private Coroutine flickCoroutine = null;

	/// <summary>
	/// Resting colour of the quest button: white at 10% alpha.
	/// </summary>
	private Color clrStart = new Color(1f, 1f, 1f, 0.1f);

    private Color clrWhite = Color.white;

    private void Awake()
	{
		Instance = this;
		// Both bars start full until real values arrive.
		SetHealth(1f);
		SetStamina(1f);
		if (RunButton)
		{
			rubButtonChange = RunButton.GetComponent<ChangeButtonSprite>();
		}
	}

	private void OnEnable()
	{
		if (QuestButtonImage)
		{
			QuestButtonImage.color = clrStart;
		}
	}

	private void Start()
	{
		// SetMoney is subscribed only when both the controller and the label exist.
		if (MoneyController.Instance && MoneyText)
		{
			MoneyController.Instance.addMoneyEvent += SetMoney;
		}
		SetParamsForUI();
	}

	private void SetParamsForUI()
    {
		if (EventText)
		{
			EventText.text = string.Empty;
		}
		if (SaveManager.Instance != null && SaveManager.Instance.saveCell != null)
		{
		}
	}

	public void SetEventText(string text, float time)
	{
		if (EventText)
		{
			EventText.text = text;
			if (eventTextCoroutine != null)
			{
				StopCoroutine(eventTextCoroutine);
				eventTextCoroutine = null;
			}
			eventTextCoroutine = StartCoroutine(ViewEventText(time));
		}
	}

	private IEnumerator ViewEventText(float time)
	{
		yield return new WaitForSeconds(time);
		EventText.text = string.Empty;
	}

	public void SetGamePanel(bool isActive)
	{
		if (GamePanel)
		{
			GamePanel.SetActive(isActive);
		}
	}

	private void SetMoney(int money)
	{
		if (MoneyText)
		{
			MoneyText.text = money.ToString();
		}
	}

	/// <summary>
	/// Rates are Image fill fractions, where 0 is empty and 1 is full.
	/// </summary>
	public void SetHealthAndStamina(float rateHealth, float rateStamina)
	{
		if (HealthSlider)
		{
			HealthSlider.fillAmount = rateHealth;
		}
		if (StaminaSlider)
		{
			StaminaSlider.fillAmount = rateStamina;
		}
	}

	public void SetHealth(float rate)
	{
		if (HealthSlider)
		{
			HealthSlider.fillAmount = rate;
		}
	}

	public void SetStamina(float rate)
	{
		if (StaminaSlider)
		{
			StaminaSlider.fillAmount = rate;
		}
	}

	public void SetHealthPotion(int number)
	{
		if (HealthPotionText)
		{
			HealthPotionText.text = number.ToString();
		}
		if (HealthPotionButton)
		{
			HealthPotionButton.interactable = number > 0;
			// The icon changes only when exactly two sprites are set: index 0 while potions
			// remain, index 1 at zero or below.
			if (HealthPotionIcon && HealthPotionSprites.Length == 2)
			{
				HealthPotionIcon.sprite = ((number > 0) ? HealthPotionSprites[0] : HealthPotionSprites[1]);
			}
		}
	}

	public void SetAttackButtonActive(bool isActive)
	{
		if (AttackButton)
		{
			AttackButton.interactable = isActive;
		}
	}

	/// <summary>
	/// Nothing happens unless time and pause are both positive, which keeps the loop below from
	/// running zero times or forever.
	/// </summary>
	public void QuestButtonEvent(float time, float pause = 0.1f)
	{
		if (QuestButtonImage && time > 0f && pause > 0f)
		{
			QuestButtonImage.color = clrStart;
			if (flickCoroutine != null)
            {
				StopCoroutine(flickCoroutine);
			}
			flickCoroutine = StartCoroutine(QuestButtonFlickering(time, pause));
		}
	}

	/// <summary>
	/// Each pause, the button turns white on odd ticks and faint on even ticks, until time is used
	/// up, then rests faint. Example: time 1 and pause 0.5 give tick 1 white (t 0.5), then tick 2
	/// faint (t 0), then the loop ends.
	/// </summary>
	private IEnumerator QuestButtonFlickering(float time, float pause)
	{
		YieldInstruction yi = new WaitForSeconds(pause);
		float t = time;
		int i = 0;
		while (t > 0f)
        {
            yield return yi;
            i++;
			QuestButtonImage.color = ((i % 2 != 0) ? clrWhite : clrStart);
			t -= pause;
		}
		QuestButtonImage.color = clrStart;
	}
}
