/*
 * On a death event from either a vCharacter or an EnemyBot on the same object, this runs a
 * one-time sequence. It freezes the rigidbody, strips the colliders and the EnemyBot component,
 * reports a kill and awards points. After ten seconds it removes the nav agent, sinks the body for
 * two seconds and then destroys the object. Awake caches the body and transform that the coroutine
 * uses later.
 */
using System.Collections;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;

public class BotDead : MonoBehaviour
{
    public Material DeadMaterial;
    vCharacter character;
    EnemyBot enemyBot;
    public GameObject DeadParticle;
    bool isDead;
    [Range(0, 10)] public int points;
    Rigidbody body;
    Transform botTransform;

    void Awake()
    {
        character = GetComponent<vCharacter>();
        enemyBot = GetComponent<EnemyBot>();
        // If both components are present, both death events call Dead, and the EnemyBot's body and
        // transform win because they are assigned second.
        if (character)
        {
            body = character.GetComponent<Rigidbody>();
            botTransform = character.transform;
            character.onDead.AddListener(Dead);
        }
        if (enemyBot)
        {
            body = enemyBot.GetComponent<Rigidbody>();
            botTransform = enemyBot.transform;
            enemyBot.onDead += Dead;
        }
    }

    public void Dead(GameObject obj)
    {
        // This guard works because the coroutine sets isDead in its first synchronous run, before
        // StartCoroutine returns, so a second death event starts nothing.
        if (!isDead)
        {
            StartCoroutine(DeadWithParticle());
        }
    }

    IEnumerator DeadWithParticle()
    {
        NavMeshAgent agent = null;
        if (enemyBot)
        {
            // The agent is taken before EnemyBot is destroyed, so it can still be removed after
            // the ten-second wait.
            agent = enemyBot.agent;
            Destroy(enemyBot);
        }
        isDead = true;
        AnalyticsPack.Analytics.Instance.events.EscapeKill();
        if (body)
        {
            body.isKinematic = true;
        }

        // Removing the colliders ends physics and trigger contact with the corpse, and the
        // kinematic body keeps it from falling through the ground.
        if (botTransform)
            foreach (var c in botTransform.GetComponents<Collider>())
                Destroy(c);

        if (KillPointsController.Instance && points > 0)
        {
            KillPointsController.Instance.AddPoints(points);
        }

        yield return new WaitForSeconds(10);
        if (agent) Destroy(agent);
        float timer = 0f;
        // Per-frame yields step by the frame's time: two seconds with a 0.5-unit drop a second.
        while (timer < 2f)
        {
            yield return 0;
            timer += Time.deltaTime;
            botTransform.Translate(0, -0.5f * Time.deltaTime, 0);
        }

        // The object is destroyed one second after the sinking ends.
        Destroy(gameObject, 1f);
    }
}
