/*
 * Plays a hit sound whenever the vMeleeWeapon on this object deals damage. This happens only if a
 * SoundManager exists at Start; without one, or without the weapon, nothing is hooked.
 */
using Invector;
using UnityEngine;

public class WeaponEffect : MonoBehaviour {
	public AudioSource	audioSource;
	void Start()	{
		if(SoundManager.Instance != null)	{
			vMeleeWeapon vmw = GetComponent<vMeleeWeapon>();
			if(vmw)	{
				vmw.onDamageHit.AddListener(PlayHitEffects);
				// An AudioSource set in the inspector is used as it is. Otherwise one is found or
				// added and set to play only on demand.
				if(audioSource == null) {
					audioSource = vmw.GetComponent<AudioSource>();
					if(audioSource == null) {
						audioSource = vmw.gameObject.AddComponent<AudioSource>();
					}
					audioSource.playOnAwake = false;
					audioSource.loop = false;
				}
			}
		}
	}
	
	public void PlayHitEffects(vHitInfo hitInfo) {
		if(audioSource != null) {
			// The source is passed by ref, so PlaySound may replace the value held in the field.
			SoundManager.Instance.PlaySound(SoundType.HITTING, ref audioSource);
		}
	}
}
