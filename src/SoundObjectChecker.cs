/*
 * Plays a clip once after the player has stayed in this trigger for three seconds. Leaving cancels
 * the wait, and re-entering restarts it.
 */
using System.Collections;
using Invector.CharacterController;
using UnityEngine;

public class SoundObjectChecker : MonoBehaviour {
	public AudioSource	audioSource;
	public AudioClip	clip;
	YieldInstruction	yi	= new WaitForSeconds(3.0f);
	Coroutine			checkCoroutine;
	
	void Awake()	{
		if(!audioSource)	{
			audioSource = GetComponentInChildren<AudioSource>();
		}
		if(!audioSource || !clip)	{
			// Removes only this component when it has nothing to play, so the trigger callbacks
			// never run without both a source and a clip.
			Destroy(this);
		}
	}

	void OnTriggerEnter(Collider other)	{
		if(other.CompareTag("Player")) {
			if(checkCoroutine != null) {
				StopCoroutine(checkCoroutine);
			}
			checkCoroutine = StartCoroutine(CheckPlayer());
		}
	}

	void OnTriggerExit(Collider other)	{
		if(other.CompareTag("Player")) {
			if(checkCoroutine != null) {
				StopCoroutine(checkCoroutine);
			}
		}
	}

	IEnumerator CheckPlayer()	{
		yield return yi;
		audioSource.PlayOneShot(clip, 1.0f);
	}
}
