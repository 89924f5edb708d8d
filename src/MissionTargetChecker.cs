/*
 * Shows a particle effect on an AI character that MissionManager confirms as a target, and hides
 * it when that character dies. The particle starts hidden, and a coroutine polls once a second
 * until MissionManager exists before checking this object's MissionObject. Without a particle or
 * an AI controller, nothing is set up.
 */
using Invector;
using System.Collections;
using UnityEngine;

public class MissionTargetChecker : MonoBehaviour
{
    public ParticleSystem targetParticle;

    private v_AIController aiController;

    private void Awake()
    {
        if (targetParticle)
        {
            targetParticle.gameObject.SetActive(false);

            aiController = GetComponent<v_AIController>();

            if (aiController)
            {
                aiController.onDead.AddListener(this.BotDead);
                StartCoroutine(CheckMission());
            }
        }
    }

    private IEnumerator CheckMission()
    {
        while (!MissionManager.Instance)
        {
            yield return new WaitForSeconds(1);
        }

        var missionObject = GetComponent<MissionObject>();

        if (missionObject && MissionManager.Instance.CheckObject(missionObject))
        {
            targetParticle.gameObject.SetActive(true);
            targetParticle.Play(true);
        }
    }

    private void BotDead(GameObject obj)
    {
        targetParticle.Stop(true);
        targetParticle.gameObject.SetActive(false);
    }
}
