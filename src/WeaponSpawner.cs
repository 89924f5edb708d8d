using Invector;
using UnityEngine;

/// <summary>
/// On the owner's death, drops a weapon prefab with probability ChanceRate.
/// </summary>
public class WeaponSpawner : MonoBehaviour {
	public  v_AIController	aiController;
	public Transform	WeaponPrefab;
	[Range(0, 1)]
	public float		ChanceRate = 0.3f;

	void Awake()	{
		SetWeaponAsActive();
	}
	/// <summary>
	/// Called from Awake and again by WeaponCustomize; the listener is taken off first, so it is
	/// added once and rolls once.
	/// </summary>
	public void SetWeaponAsActive()	{
		if(!aiController)	{
			aiController = GetComponent<v_AIController>();
		}
		if(aiController && WeaponPrefab) {
			aiController.onDead.RemoveListener(SpawnWeapon);
			aiController.onDead.AddListener(SpawnWeapon);
		}
	}
	void SpawnWeapon(GameObject obj)	{
		// Passes when the roll lands in the top ChanceRate of the range; with 0.3 that is roughly
		// 30%.
		if(Random.Range(0f, 1f) >= (1 - ChanceRate)) {
			Instantiate(WeaponPrefab, aiController.transform.position + new Vector3(0, 0.2f, 0), WeaponPrefab.rotation);
		}
	}
}
