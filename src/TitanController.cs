/*
 * Drives a titan through one of two per-frame loops chosen by SetTitan, which must be called after
 * spawning. Walking titans run from waypoint to waypoint in order, wrapping back to the first, and
 * rest 5 to 10 seconds with a random idle animation at each one. Standing titans only move up and
 * down. They alternate between sinking to a random waypoint's height and rising 20 to 30 units
 * above it, resting in between. Both loops run for the object's whole lifetime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;

public class TitanController : MonoBehaviour {
    private Animator		animator;
	private TitanType		titanType;
	public  Transform[]		waypoints;
	private Transform		selfTransform;

	public 	Vector3		targetPoint;
	public	int			currentID;
	private	bool		isMoving;
	private bool		isRotateToTarget;

	private vThirdPersonController	playerController;

	private float	standHeight = 20.0f;
	public  float	timerAction = 10f;
	private string	actionName = "zombie_idle";

    void Awake() {
        animator = GetComponent<Animator>();
    }

    public void SetTitan(TitanType type, Transform[] points) {
        waypoints 	= 	points;
		selfTransform = transform;
        titanType = type;

		// SetTitan may run before this object's Awake has cached the Animator, so it is fetched
		// here too.
		if(!animator)
			animator = GetComponent<Animator>();

        if(waypoints.Length > 0 && animator) {
            switch(titanType) {
                case TitanType.WALKING:

                        selfTransform.position = waypoints[0].position;
                        // With a single waypoint the titan stays parked on it and no coroutine
                        // starts.
                        if(waypoints.Length > 1) {
                            currentID = 1;
							targetPoint = waypoints[currentID].position;
							isMoving = true;
							animator.SetBool("running", true);
							animator.SetBool(actionName, false);
							StartCoroutine(Walking());
                        }
                    break;
                case TitanType.STANDING:
					currentID = UnityEngine.Random.Range(0, waypoints.Length);
					targetPoint = waypoints[currentID].position;
					standHeight = UnityEngine.Random.Range(20.0f, 30.0f);
					StartCoroutine(Standing());
                    break;
            }
        }
    }
	
	
	/// <summary>
	/// Yields every frame and steps by the frame's time, so speed and rests follow the game's time.
	/// </summary>
	IEnumerator Walking()	{
		float dt = 0;
		while(true)	{
			dt = Time.deltaTime;
			if(isMoving)	{
				// Moves 5 units a second along local forward, then faces the target.
				selfTransform.Translate(0.0f, 0.0f, 5 * dt);
				selfTransform.LookAt(targetPoint);
				// Arrival means a squared distance of 5 or less, which is about 2.24 units. The
				// check uses the full 3D position, so a target at a different height must also be
				// reached within that range.
				if((selfTransform.position - targetPoint).sqrMagnitude <= 5.0f)	{
					timerAction = UnityEngine.Random.Range(5.0f, 10.0f);
					// Range(0, 100) returns 0 to 99, so odd numbers pick the mutant idle and even
					// numbers the zombie idle, about half each.
					actionName = UnityEngine.Random.Range(0, 100) % 2 != 0 ? "mutant_idle" : "zombie_idle";
					animator.SetBool(actionName, true);
					animator.SetBool("running", false);
					isMoving = false;
				}
			}
			else {
				timerAction -= dt;
				if(timerAction <= 0.0f)	{
					isMoving = true;
					currentID++;
					// Wraps to 0, so with points A, B and C the titan runs A→B→C→A.
					if(currentID >= waypoints.Length)
						currentID = 0;
					targetPoint = waypoints[currentID].position;
					selfTransform.LookAt(waypoints[currentID]);
					animator.SetBool("running", true);
					animator.SetBool(actionName, false);
				}
			}
			yield return 0;
		}
	}
	IEnumerator Standing()	{
		float dt = 0;
		// koef is the vertical speed. isMoving starts false, so the titan first rests for
		// timerAction, and the first flip turns koef to -5, making the first move downward.
		float koef = 5;
		while(true)	{
			dt = Time.deltaTime;
			if(isMoving)	{
				selfTransform.Translate(0.0f, koef * dt, 0.0f);
				if(koef > 0.0f)	{
					// Rising stops once the titan is standHeight above the target's height, 20 to
					// 30 units as set in SetTitan.
					if((selfTransform.position.y - targetPoint.y) >= standHeight)	{
						timerAction = UnityEngine.Random.Range(5.0f, 10.0f);
						actionName = UnityEngine.Random.Range(0, 100) % 2 != 0 ? "mutant_idle" : "zombie_idle";
						animator.SetBool(actionName, true);
						isMoving = false;
					}
				}
				else	{
					// Descent ends at or below the target's height. The next target is picked
					// here, so the following rise is measured from the new waypoint's height, and
					// the titan also turns to a random yaw.
					if((selfTransform.position.y - targetPoint.y) <= 0)	{
						timerAction = UnityEngine.Random.Range(5.0f, 10.0f);
						isMoving = false;
						currentID = UnityEngine.Random.Range(0, waypoints.Length);
						targetPoint = waypoints[currentID].position;
						selfTransform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(-180.0f, 180.0f), 0);
					}
				}
			}
			else {
				timerAction -= dt;
				if(timerAction <= 0.0f)	{
					isMoving = true;
					animator.SetBool(actionName, false);
					koef = -koef;
				}
			}
			yield return 0;
		}
	}
}
