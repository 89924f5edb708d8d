/*
 * Keeps a list of waypoints that lie in a ring around the player on the ground plane. Start caches
 * the waypoints of the assigned area and starts a coroutine that waits for the player controller.
 * It then rebuilds the list every pauseTime seconds until the player dies. Callers read the list
 * through the static Instance, or fill their own ring with GetNearPoints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Invector;
using Invector.CharacterController;

public class NearWaypoints : MonoBehaviour {
	public static NearWaypoints Instance { get; private set; }
	public vWaypointArea area;
	[Range(0.5f, 5f)]
	public float pauseTime = 1.0f;
	private List<Transform> nearestPoints = new List<Transform>();
	private YieldInstruction yi;
	private vThirdPersonController tpc;
	private List<vWaypoint> waypoints;
	private int waypointsCount;

	private void Awake() {
		Instance = this;
		// The wait object is built once here, so changing pauseTime after Awake does not change
		// the interval.
		yi = new WaitForSeconds(pauseTime);
	}

	private void Start() {
		if (area) {
			waypoints = area.waypoints;
			waypointsCount = waypoints.Count;
			StartCoroutine(CheckRoutine());
		}
	}

	private IEnumerator CheckRoutine() {
		while (!tpc) {
			yield return yi;
			if (vGameController.instance && vGameController.instance.currentController) {
				tpc = vGameController.instance.currentController;
			}
		}
		Vector3 lastPos = Vector3.zero;
		// The ring runs from the main camera's far clip distance out to 1.5 times that distance.
		// Both bounds are squared to compare with squared distances, so a far plane of 100 gives
		// 10000 and 22500.
		float sqrMinBotDistance = Camera.main.farClipPlane * Camera.main.farClipPlane;
		float sqrMaxBotDistance = sqrMinBotDistance * 1.5f * 1.5f;
		Transform playerTransform = tpc.transform;
		while (!tpc.isDead) {
			nearestPoints.Clear();
			if (waypointsCount > 0) {
				for (int i = 0; i < waypointsCount; i++) {
					Vector3 vec = playerTransform.position - waypoints[i].position;
					// Height is ignored, because only x and z enter the distance.
					float distXZ = vec.x * vec.x + vec.z * vec.z;
					if (distXZ >= sqrMinBotDistance && distXZ < sqrMaxBotDistance) {
						nearestPoints.Add(waypoints[i].transform);
					}
				}
			}

			yield return yi;
		}
	}

	public List<Transform> GetNearPointsList() {
		// This returns the live list, which the coroutine clears and refills on each pass.
		return nearestPoints;
	}

	public void GetNearPointsList(ref List<Transform> list) {
		if (nearestPoints != null) {
			list.Clear();
			list = nearestPoints;
		}
	}

	/// <summary>
	/// Unlike the coroutine, this leaves pointsList untouched when the area has no waypoints.
	/// </summary>
	public void GetNearPoints(Transform player, float sqrMinBotDistance, float sqrMaxBotDistance, ref List<Transform> pointsList) {
		if (waypointsCount > 0) {
			pointsList.Clear();
			for (int i = 0; i < waypointsCount; i++) {
				Vector3 vec = player.position - waypoints[i].position;
				float distXZ = vec.x * vec.x + vec.z * vec.z;
				if (distXZ >= sqrMinBotDistance && distXZ < sqrMaxBotDistance) {
					pointsList.Add(waypoints[i].transform);
				}
			}
		}
	}
}
