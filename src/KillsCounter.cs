/*
 * Counts mob and boss kills for the current scene and reports each new total through
 * changeMobsKills and changeBossKills. A boss kill also adds a boss point to KillPointsController
 * and raises the best boss count kept in PlayerPrefs under BossKills.
 */
using UnityEngine;
using Invector.CharacterController;
using UnityEngine.Events;

public class KillsCounter : MonoBehaviour 
{
    public System.Action<int>       changeBossKills;
    public System.Action<int>       changeMobsKills;
    
    private int                     bossKills;
    private int                     mobsKills;
    private int                     bossKillsMax;
    
    public GameIntreface            gameInterface;

    private void Awake()
    {
        DeleteKills();
    }

    // Use this for initialization
    private void Start () 
    {
        // A missing key yields 0, the same value as the GetInt default.
        bossKillsMax = PlayerPrefs.HasKey("BossKills") ? PlayerPrefs.GetInt("BossKills", 0) : 0;

        if (gameInterface)
        {
        }
    }
	
	private void DeleteKills () 
    {
		mobsKills  = 0;
		bossKills = 0;
		// This is raised from Awake, so only subscribers added before then hear the reset.
		if (changeBossKills != null)
            changeBossKills(bossKills);
	}

    public void AddBossKill(GameObject killedBoss)
    {
        if (killedBoss == null)
            return;

        bossKills++;
        if (KillPointsController.Instance)
            KillPointsController.Instance.AddBossPoints(1);
        // The record is written only when it is beaten; for example, with a best of 4, the fifth
        // kill saves 5.
        if (bossKills > bossKillsMax)
        {
            PlayerPrefs.SetInt("BossKills", bossKills);
            bossKillsMax = bossKills;
        }

        vCharacter bossCharacter = killedBoss.GetComponent<vCharacter>();
        if (bossCharacter != null)
        {
            // Clearing every onDead listener keeps a later death event from counting this
            // character again, and it removes all other listeners on that event as well.
            bossCharacter.onDead.RemoveAllListeners();
        }
        else
        {
            EnemyBot bot = killedBoss.GetComponent<EnemyBot>();
            if (bot != null)
            {
                // Only this method is unsubscribed, so any other handlers on onDead stay attached.
                bot.onDead -= AddBossKill;
            }
        }
        
        if (changeBossKills != null)
            changeBossKills(bossKills);
    }

    public void AddMobKill(GameObject killedMob)
    {
        if (killedMob == null)
            return;
        mobsKills++;
        
        vCharacter mobCharacter = killedMob.GetComponent<vCharacter>();
        if (mobCharacter != null)
        {
            mobCharacter.onDead.RemoveAllListeners();
        }
        
        if (changeMobsKills != null)
            changeMobsKills(mobsKills);
    }
}
