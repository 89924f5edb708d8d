/*
 * Tracks living AI enemies and pupils inside this trigger and shows the interface's focus button
 * while any are present. Entering adds a target and adds CheckAI to its onDead. Leaving the
 * trigger or dying removes the target, and CheckEnemies then recomputes whether the button is
 * visible. When no living target remains but the parent vLockOn still holds one, a pointer-down
 * event is sent to the button's EventTrigger.
 */
using Invector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FocusChecker : MonoBehaviour
{
    /// <summary>
    /// Each listed enemy has CheckAI on its onDead. An entry is added only once, and only while it
    /// is alive.
    /// </summary>
    private List<v_AIController> enemiesList = new List<v_AIController>();

    private List<Pupil> pupilsList = new List<Pupil>();

    private v_AIController aiController;

    private Pupil botController;

    private Button autoFocusButton;

    private EventTrigger buttonEventTrigger;

    /// <summary>
    /// Reused as the event data for synthetic pointer-down events on the focus button.
    /// </summary>
    private PointerEventData data;

    private vLockOn lockOnBehaviour;

    private void Awake()
    {
        // Runs in both Awake and Start; each run reads the button again and hides it.
        SetFocusButton();

        lockOnBehaviour = GetComponentInParent<vLockOn>();
    }

    void Start()
    {
        // Prepare for next mission stage.
        SetFocusButton();

        // Unsubscribes living enemies that were added before Start, then forgets all enemies; the
        // pupil list is kept.
        for (var i = 0; i < enemiesList.Count; i++)
        {
            if (enemiesList[i] != null && enemiesList[i].currentHealth > 0)
            {
                enemiesList[i].onDead.RemoveListener(CheckAI);
            }
        }

        enemiesList.Clear();

        if (autoFocusButton)
        {
            autoFocusButton.gameObject.SetActive(false);
        }
    }

    private void SetFocusButton()
    {
        if(PlayerController.Instance != null && PlayerController.Instance.gameInterface.FocusButton != null)
        {
            data = new PointerEventData(EventSystem.current);

            autoFocusButton = PlayerController.Instance.gameInterface.FocusButton;

            if (autoFocusButton)
            {
                buttonEventTrigger = autoFocusButton.GetComponent<EventTrigger>();
                autoFocusButton.gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // aiController and botController are shared scratch fields, overwritten by every trigger
        // and death callback.
        aiController = other.GetComponent<v_AIController>();

        if (aiController && aiController.currentHealth > 0 && !enemiesList.Contains(aiController))
        {
            enemiesList.Add(aiController);
            aiController.onDead.AddListener(CheckAI);
        }

        botController = other.GetComponent<Pupil>();

        if (botController && botController.currentHealth > 0 && !pupilsList.Contains(botController))
        {
            pupilsList.Add(botController);
            botController.onDead.AddListener(CheckAI);
        }

        if (autoFocusButton)
        {
            // Entering only ever shows the button; on exit or death, hiding is left to
            // CheckEnemies.
            if (enemiesList.Count > 0 || pupilsList.Count > 0)
            {
                autoFocusButton.gameObject.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        aiController = other.GetComponent<v_AIController>();

        if (aiController != null && enemiesList.Contains(aiController))
        {
            // If bot extinct but player's around.
            enemiesList.Remove(aiController);
            aiController.onDead.RemoveListener(CheckAI);
        }

        botController = other.GetComponent<Pupil>();

        if (botController != null && pupilsList.Contains(botController))
        {
            // If bot extinct but player's around.
            pupilsList.Remove(botController);
            botController.onDead.RemoveListener(CheckAI);
        }

        CheckEnemies();
    }

    /// <summary>
    /// Makes the button visible when any listed enemy or pupil is alive, pruning destroyed entries
    /// as it scans.
    /// </summary>
    private void CheckEnemies()
    {
        if (!autoFocusButton)
        {
            return;
        }

        var enable = false;

        for (var i = 0; i < enemiesList.Count; i++)
        {
            if (enemiesList[i] != null && enemiesList[i].currentHealth > 0)
            {
                enable = true;
                break;
            }
            else if (enemiesList[i] == null)
            {
                // Decrementing i keeps the index on the element that slid into this slot. Example:
                // for [null, A], index 0 is removed, i returns to 0, and A is checked next.
                enemiesList.RemoveAt(i);
                i--;
            }
        }

        for (var i = 0; i < pupilsList.Count; i++)
        {
            // The !enable test lets this loop keep pruning nulls when a living enemy was already
            // found; the break happens only on a living pupil found here.
            if (!enable && pupilsList[i] != null && pupilsList[i].currentHealth > 0)
            {
                enable = true;
                break;
            }
            else if (pupilsList[i] == null)
            {
                pupilsList.RemoveAt(i);
                i--;
            }
        }

        // With no living targets but a lock-on target still held, the button's pointer-down
        // entries are run through its EventTrigger.
        if (!enable && lockOnBehaviour && lockOnBehaviour.currentTarget != null)
        {
            buttonEventTrigger.OnPointerDown(data);
        }

        autoFocusButton.gameObject.SetActive(enable);
    }

    private void CheckAI(GameObject obj)
    {
        // An entry is removed only if its health is at or below zero when onDead fires; the
        // listener itself stays attached here.
        aiController = obj.GetComponent<v_AIController>();

        if (aiController && aiController.currentHealth <= 0 && enemiesList.Contains(aiController))
        {
            // If bot extinct but player's around.
            enemiesList.Remove(aiController);
        }

        botController = obj.GetComponent<Pupil>();

        if (botController && botController.currentHealth <= 0 && pupilsList.Contains(botController))
        {
            // If bot extinct but player's around.
            pupilsList.Remove(botController);
        }

        CheckEnemies();
    }
}
