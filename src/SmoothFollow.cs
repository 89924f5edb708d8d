/*
 * Moves and turns this object toward a target on each physics step, and can stop it short of walls
 * between wallClipStartPos and the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	[SerializeField]
	public Transform target;
	[SerializeField]
	public bool useDamping = true;
	[SerializeField]
	public float positionDamping;
	[SerializeField]
	public float rotationDamping;

	[Header("WallClip")]
	public bool useWallClip = false;
	public LayerMask wallClipMask;
	public Transform wallClipStartPos;
	public float sphereCastRadius = 0.3f;
	public Renderer[] transparentRenderers;
	public AnimationCurve transparencyByDistanceCurve;
	public List<Material> materials;

	/// <summary>
	/// Cached own Transform; it hides the inherited transform property within this class.
	/// </summary>
	Transform transform;

	void Awake()
	{
		transform = base.transform;
		if (target)
		{
			transform.Set(target);
		}
		
	}

	void FixedUpdate()
	{
		if (!target)
			return;

		Vector3 position = target.position;

		if (useWallClip)
		{
			position = WallClipPosition();
		}

		if (useDamping)
		{
			// In FixedUpdate, Time.deltaTime is the fixed step, so damping 5 with a 0.02 step
			// covers 10% of the remaining gap on each step.
			position = Vector3.Lerp(transform.position, position, Time.deltaTime * positionDamping);
			transform.position = position;

			// Ratio of the start-to-camera distance to the start-to-target distance;
			// Quaternion.Lerp clamps it, blending from the start's rotation at 0 to the target's
			// at 1.
			float distance = (transform.position - wallClipStartPos.position).magnitude / (wallClipStartPos.position - target.position).magnitude;
			Quaternion rotation = Quaternion.Lerp(wallClipStartPos.rotation, target.rotation, distance);
			transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * rotationDamping);
		}
		else
		{
			transform.Set(target);
		}
	}

	Vector3 WallClipPosition()
	{
		RaycastHit hit;
		Vector3 direction = target.position - wallClipStartPos.position;

		// The cast begins one radius behind the start and reaches one radius past the target.
		Ray ray = new Ray(wallClipStartPos.position - direction.normalized * sphereCastRadius, direction);

		if (Physics.SphereCast(ray, sphereCastRadius, out hit, direction.magnitude + sphereCastRadius, wallClipMask, QueryTriggerInteraction.Ignore))
		{
			// Stops six radii before the hit, e.g. radius 0.3 with a hit at 5 puts the camera at
			// 3.2 from the start; a nearer hit keeps it at the start.
			return wallClipStartPos.position + direction.normalized * Mathf.Max(0f, hit.distance - sphereCastRadius * 6f);
		}
		else
		{
			return target.position;
		}
	}
}
