/*
 * Keeps a list of enemy objects inside this trigger. Each time one enters, it presses and releases
 * the linked button at once, like a tap.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

public class vLockChecker : MonoBehaviour {
	public vLockOn			vLockOnCtrl;
	public ButtonHandler	buttonHandler;
	
	List<GameObject> enemies = new List<GameObject>();

	void Awake()	{}

	void OnTriggerEnter(Collider other)	{
		if(other.CompareTag("Enemy"))	{
			// Add keeps duplicates and Remove drops only one occurrence, so an enemy entering
			// through two colliders needs two exits to leave the list.
			enemies.Add(other.gameObject);
			if(buttonHandler)	{
				buttonHandler.SetDownState();
				buttonHandler.SetUpState();
			}
		}
	}

	void OnTriggerExit(Collider other)	{
		if(other.CompareTag("Enemy"))	{
			enemies.Remove(other.gameObject);
		}
	}
}
