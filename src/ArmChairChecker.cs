using UnityEngine;
using System.Collections;
using Invector;

public class ArmChairChecker : MonoBehaviour
{
    private Pupil aiController;
    private Coroutine checkCoroutine;
    private ArmChairObject armChair;
    private YieldInstruction yi = new WaitForSeconds(3);

    void Awake()
    {
        aiController = GetComponent<Pupil>();
        // Without a Pupil on this object no checking runs.
        if (aiController)
        {
            checkCoroutine = StartCoroutine(CheckChair());
            // Death stops the loop at once, instead of after the next wait.
            aiController.onDead.AddListener(StopChecking);
        }
    }

    void StopChecking(GameObject obj)
    {
        StopCoroutine(checkCoroutine);
    }

    IEnumerator CheckChair()
    {
        // One random interval of 2 to 3 seconds, reused for every check by this bot.
        yi = new WaitForSeconds(Random.Range(2f, 3f));
        while (!aiController.isDead)
        {
            yield return yi;
            // Scans only while patrolling its waypoints and while armChair is unset or captured
            // (by another bot: one sitting in its own chair does not patrol).
            if(aiController.currentState == v_AIMotor.AIStates.PatrolWaypoints && (!armChair || armChair.isCaptured))
            {
                // Radius 7.5 around the bot; the first uncaptured chair in collider order becomes
                // the target point.
                Collider[] hitColliders = Physics.OverlapSphere(aiController.transform.position, 7.5f);
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    if (hitColliders[i].GetComponent<ArmChairObject>())
                    {
                        armChair = hitColliders[i].GetComponent<ArmChairObject>();
                        if (!armChair.isCaptured)
                        {
                            aiController.SetPoint(hitColliders[i].transform);
                            aiController.currentState = v_AIMotor.AIStates.RunToPoint;
                            break;
                        }
                    }
                }
            }
        }
    }
}
