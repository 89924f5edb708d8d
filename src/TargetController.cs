/*
 * Moves a particle marker onto whatever the player's lock-on targets. A coroutine polls once a
 * second until the game controller and its current player exist, then binds to that player's
 * vLockOn. It binds again on each OnReloadGame, since a reload can bring a new player.
 */
using System.Collections;
using Invector;
using UnityEngine;
public class TargetController : MonoBehaviour {
	public ParticleSystem  TargetParticle;
	public vLockOn			LockOn;
	Transform				particleTransform;
	YieldInstruction		yi			= new WaitForSeconds(1.0f);
	Vector3					markerOffset	= Vector3.zero + Vector3.up * 0.1f;
	void Awake()	{
		if(TargetParticle) {
			particleTransform = TargetParticle.transform;
			particleTransform.gameObject.SetActive(false);
			StartCoroutine(SignToGameController());
		}
	}
	public void FindLockOn()	{
		if(vGameController.instance && vGameController.instance.currentController != null) {
			LockOn = vGameController.instance.currentController.GetComponent<vLockOn>();
			if(LockOn) {
				// Clearing before adding keeps one listener per event when this runs again on
				// reload, but it also drops any listeners that other code put there.
				LockOn.onLockOnTarget.RemoveAllListeners();
				LockOn.onUnLockOnTarget.RemoveAllListeners();
				LockOn.onLockOnTarget.AddListener(SetTarget);
				LockOn.onUnLockOnTarget.AddListener(SetTarget);
			}
		}
	}
	void SetTarget(Transform tform)	{
		particleTransform.SetParent(tform);
		// The offset is set after parenting, so the marker sits 0.1 above the target's origin in
		// its local space. A null target detaches the marker and hides it.
		particleTransform.localPosition = markerOffset;
		particleTransform.gameObject.SetActive(tform != null);
	}
	void DeleteTarget(Transform tform)	{
		particleTransform.SetParent(null);
		particleTransform.gameObject.SetActive(false);
	}
	
	IEnumerator SignToGameController()	{
		while(vGameController.instance == null || vGameController.instance.currentController == null)
			yield return yi;
		FindLockOn();
		vGameController.instance.OnReloadGame.AddListener(FindLockOn);
	}
}
