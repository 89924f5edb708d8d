/*
 * Shows quest state: per-slot texts and prize buttons, the boss text and kill counter, and a
 * blinking quest button image. QuestController wires its delegates to these setters, so the values
 * come from there. ButtonAnimation starts a blink coroutine of about five seconds that
 * StopAnimation can cut short.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QuestUI : MonoBehaviour {

    public Image QuestButtonImage;
    private Coroutine animationCoroutine;

    public Text BossText;

    public ExtraQuestUI[] ExtraQuestElements;
    public Text BossKillCounterText;
    public Text TaskBossText;

    private float tm = 0.05f;
    private YieldInstruction yi = new WaitForSeconds(0.05f);

    private Color clrEnable = Color.white;
    /// <summary>
    /// The same white at 10% alpha, the dim state of the blink.
    /// </summary>
    private Color clrDisable = new Color(1, 1, 1, 0.1f);

    void Awake()
    {
        yi = new WaitForSeconds(tm);

        if (QuestButtonImage)
        {
            QuestButtonImage.color = clrEnable;
        }
    }

    public void SetExtraText(int num, string text)
    {
        if (num >= 0 && num < ExtraQuestElements.Length && ExtraQuestElements[num].QuestText)
        {
            ExtraQuestElements[num].QuestText.text = text;

            if (ExtraQuestElements[num].QuestButton)
            {
                // Empty text hides the slot's button.
                ExtraQuestElements[num].QuestButton.gameObject.SetActive(text.Length > 0);
            }
        }
    }

    public void SetExtraButton(int num, string text, bool isActive)
    {
        if (num >= 0 && num < ExtraQuestElements.Length && ExtraQuestElements[num].QuestButton)
        {
            // Expects a Text component on the button or its children.
            ExtraQuestElements[num].QuestButton.GetComponentInChildren<Text>().text = text;
            ExtraQuestElements[num].QuestButton.interactable = isActive;
        }
    }

    public void SetBossQuestText(string text)
    {
        if (BossText)
        {
            BossText.text = text;
        }
    }

    public void SetTaskBossText(bool isActive, string name = "")
    {
        if (TaskBossText)
        {
            // Shows the name in upper case; an inactive task or empty name clears the text.
            TaskBossText.text = (isActive && name.Length > 0) ? "Defeat  " + name.ToUpper() : string.Empty;
        }
    }

    public void SetBossKills(int kills)
    {
        if (BossKillCounterText)
        {
            // Negative counts are shown as 0.
            if (kills < 0)
            {
                kills = 0;
            }

            BossKillCounterText.text = kills.ToString();
        }
    }

    /// <summary>
    /// Each call stops the running blink coroutine and starts a new one.
    /// </summary>
    public void ButtonAnimation(bool isStart)
    {
        // A false argument does nothing, so a running blink is left alone.
        if (isStart)
        {
            if (animationCoroutine != null)
            {
                StopCoroutine(animationCoroutine);
            }
            animationCoroutine = StartCoroutine(Animation());
        }
    }

    public void StopAnimation()
    {
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }

        // Leaves the image dimmed, unlike a blink that runs to the end, which restores full
        // colour.
        QuestButtonImage.color = clrDisable;
    }

    /// <summary>
    /// Toggles every 0.5 s while the timer is at least 0: from 5 it waits 11 times, about 5.5 s,
    /// then restores full colour.
    /// </summary>
    IEnumerator Animation()
    {
        QuestButtonImage.color = clrEnable;
        float timer = 5.0f;
        float blinkInterval = 0.5f;
        yi = new WaitForSeconds(blinkInterval);

        while (timer >= 0)
        {
            timer -= blinkInterval;
            yield return yi;
            if(QuestButtonImage.color == clrEnable)
            {
                QuestButtonImage.color = clrDisable;
            }
            else
            {
                QuestButtonImage.color = clrEnable;
            }
        }
        QuestButtonImage.color = clrEnable;
    }
}
