/*
 * Destroys its own GameObject when the parent character dies, using the onDead of a v_AIController
 * above it or, failing that, an EnemyBot's onDead. With neither, the object stays.
 */
using Invector;
using UnityEngine;

public class MapMarkDestroyer : MonoBehaviour
{
    void Awake()
    {
        var aiController = GetComponentInParent<v_AIController>();

        if (aiController)
        {
            aiController.onDead.AddListener(DestroyMapMark);
        }
        else
        {
            var mainBot = GetComponentInParent<EnemyBot>();

            if (mainBot)
            {
                mainBot.onDead += DestroyMapMark;
            }
        }
    }

    private void DestroyMapMark(GameObject obj)
    {
        Destroy(gameObject);
    }
}
