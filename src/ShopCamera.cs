/*
 * Spawns a camera from a prefab at the item, turned 180 degrees about Y and parented to it. Every
 * 0.1 s it moves the camera by step until the item's collider bounds leave the view frustum, then
 * steps back once so the last in-view position is kept.
 */
using System.Collections;
using UnityEngine;

public class ShopCamera : MonoBehaviour
{
	public GameObject ShopItemObject = null;

	public GameObject CameraPrefab = null;

	private Camera cam = null;

	private Transform camTransform = null;

	private Transform itemTransform = null;

	[Range(0.1f, 1f)]
	public float step = 0.25f;

	private Plane[] planes;

	private Collider itemCollider;

	private YieldInstruction yi = new WaitForSeconds(0.1f);

	private void Awake()
	{
		if (ShopItemObject == null)
		{
			ShopItemObject = gameObject;
		}
		if (CameraPrefab)
		{
			itemTransform = ShopItemObject.transform;
			camTransform = Object.Instantiate(CameraPrefab, itemTransform.position, itemTransform.rotation * Quaternion.Euler(0f, 180f, 0f)).transform;
			cam = camTransform.GetComponent<Camera>();
			camTransform.SetParent(itemTransform);
			itemCollider = ShopItemObject.GetComponentInChildren<Collider>();
			if (cam && itemCollider)
			{
				// Planes are taken at the start position and again after each step.
				planes = GeometryUtility.CalculateFrustumPlanes(cam);
				StartCoroutine(SetCamera());
			}
		}
	}

	private IEnumerator SetCamera()
	{
		while (true)
		{
			yield return yi;
			// Translate without a Space argument applies this vector in the camera's own local
			// axes.
			camTransform.Translate(itemTransform.forward * step);
			planes = GeometryUtility.CalculateFrustumPlanes(cam);
			if (!GeometryUtility.TestPlanesAABB(planes, itemCollider.bounds))
			{
				break;
			}
		}
		camTransform.Translate(-itemTransform.forward * step);
	}
}
