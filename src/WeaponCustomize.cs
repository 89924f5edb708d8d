/*
 * Gives an AI a randomly chosen weapon pair once its vMeleeManager is ready, and drops the
 * right-hand weapon when the AI dies. Awake registers the death handler and starts a coroutine
 * that polls every half second until the manager reports isInited. The coroutine then hides every
 * other pair, equips the chosen one and updates the spawner and stats that depend on it.
 */
using System.Collections;
using Invector;
using UnityEngine;

public class WeaponCustomize : MonoBehaviour {
    public WeaponPair[] weapons;
    vMeleeManager meleeManager;
    v_AIController aiController;

	void Awake()	{
		meleeManager = GetComponent<vMeleeManager>();
		aiController = GetComponent<v_AIController>();
		if(aiController) aiController.onDead.AddListener(WeaponCheck);
		if(meleeManager && weapons.Length > 0) {
            StartCoroutine(CheckMeleeManager());
		}
	}

    /// <summary>
    /// Added to onDead in Awake; once run it removes itself from onDead so the drop happens only once,
    /// placing the right weapon one unit above the body.
    /// </summary>
    void WeaponCheck(GameObject obj){
        if(aiController) {
			aiController.onDead.RemoveListener(WeaponCheck);
			if(meleeManager && meleeManager.rightWeapon) {
                Transform tr = meleeManager.rightWeapon.transform;
                // Unparenting leaves the weapon in the world on its own, no longer tied to the
                // body's transform.
                tr.SetParent(null);
                tr.position = aiController.transform.position + Vector3.up;
                MissionObject mo = tr.GetComponent<MissionObject>();
                if(mo) {
                    mo.SwitchOnTrigger();
                }
            }
        }
    }
	
	IEnumerator CheckMeleeManager()	{
		while(!meleeManager.isInited)
			yield return new WaitForSeconds(0.5f);
        // The int overload excludes the upper bound, so cur runs from 0 to Length-1. Awake starts
        // this coroutine only when Length is above 0.
        int cur = Random.Range(0, weapons.Length);
        for(int i = 0; i < weapons.Length; i++) {
            if(i != cur) {
                if(weapons[i].leftWeapon) {
					weapons[i].leftWeapon.gameObject.SetActive(false);
				}
                if(weapons[i].rightWeapon) {
					weapons[i].rightWeapon.gameObject.SetActive(false);
				}
            }
        }

		if(weapons[cur].leftWeapon)	{
			weapons[cur].leftWeapon.gameObject.SetActive(true);
			// Each weapon is activated before it is handed to the manager.
			meleeManager.SetLeftWeapon(weapons[cur].leftWeapon);
		}
		if(weapons[cur].rightWeapon)	{
			weapons[cur].rightWeapon.gameObject.SetActive(true);
			meleeManager.SetRightWeapon(weapons[cur].rightWeapon);
			// Includes inactive children. Calling SetWeaponAsActive again takes off and re-adds
			// the spawner's death drop on its AI, so it stays registered only once.
			WeaponSpawner	ws = weapons[cur].rightWeapon.GetComponentInChildren<WeaponSpawner>(true);
			if(ws) {
				ws.SetWeaponAsActive();
			}
			
			// Stats are refreshed only when a right-hand weapon was equipped.
			BotStatManager	bm = GetComponent<BotStatManager>();
			if(bm) {
				bm.CheckWeaponAndStats();
			}
		}
    }
}
