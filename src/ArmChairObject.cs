/*
 * Seats bots in this chair. An uncaptured chair whose trigger is entered by a v_AIMotor that also
 * has an ArmChairChecker makes that bot sit, snaps it onto the seat and marks the chair captured.
 * The snap is repeated after 2.5 seconds, and the bot's stand-up event frees the chair.
 */
using UnityEngine;
using Invector;
using System.Collections;

public class ArmChairObject : MonoBehaviour
{
    [HideInInspector]
    public bool isCaptured;
    private v_AIMotor botCtrl;
    private Transform selfTransform;
    [HideInInspector]
    public bool isArmChair;

    void Awake()
    {
        selfTransform = transform;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isCaptured)
        {
            v_AIMotor ai = other.GetComponent<v_AIMotor>();
            if (ai && ai.GetComponent<ArmChairChecker>())
            {
                botCtrl = ai;
                botCtrl.SitDown();
                botCtrl.onStandUp.AddListener(FreeChair);
                SetCaptured(botCtrl.transform);
                StartCoroutine(SitRoutine());
            }
        }
    }

    IEnumerator SitRoutine()
    {
        yield return new WaitForSeconds(2.5f);
        // A bot that stood up meanwhile has freed the chair and is not snapped back.
        if (botCtrl) SetCaptured(botCtrl.transform);
    }

    public void SetCaptured(Transform botTransform)
    {
        botTransform.rotation = selfTransform.parent.rotation;
        // The bot faces along the parent and sits 0.1 ahead for an armchair and 0.2 otherwise, so
        // selfTransform must have a parent.
        botTransform.position = selfTransform.position + selfTransform.parent.forward * (isArmChair ? 0.1f : 0.2f);
        isCaptured = true;
    }

    public void FreeChair()
    {
        if (botCtrl)
        {
            // This drops every runtime onStandUp listener on the bot, not only FreeChair.
            botCtrl.onStandUp.RemoveAllListeners();
            botCtrl = null;
        }
        isCaptured = false;
    }

    void OnTriggerExit(Collider other)
    {

    }
}
