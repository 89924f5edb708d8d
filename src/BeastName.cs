/*
 * Reports a named monster's death to the quest system by subscribing in `Awake` to the death event
 * of its `v_AIController`, or else its `EnemyBot`. On death it unsubscribes and passes `Name` to
 * `QuestController`.
 */
using Invector;
using UnityEngine;

public class BeastName : MonoBehaviour {

    v_AIController aiMonster;
    EnemyBot beast;

    public string Name = string.Empty;

	// Use this for initialization
	void Awake ()
    {
        Name = Name.Trim();

        aiMonster = GetComponent<v_AIController>();

	    if (aiMonster)
	    {
	        aiMonster.onDead.AddListener(SendDeath);
	    }
	    else
	    {
	        beast = GetComponent<EnemyBot>();
	        if (beast)
	        {
	            beast.onDead += SendDeath;
	        }
	    }
	}
	
    void SendDeath(GameObject obj)
    {
        if (aiMonster)
        {
            aiMonster.onDead.RemoveListener(SendDeath);
        }else if (beast)
        {
            beast.onDead -= SendDeath;
        }

        // A `Name` that is empty after trimming is never reported.
        if (QuestController.Instance && Name.Length > 0)
        {
            QuestController.Instance.KillMonster(Name);
        }
    }
}
