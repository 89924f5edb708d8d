/*
 * On Awake, switches on every non-null object in the ads array.
 */
using UnityEngine;

public class AdsActivator : MonoBehaviour
{
	public bool destroy;
	public GameObject[] ads;

	private void Awake()
	{

		for (int i = 0; i < ads.Length; i++)
		{
			if (ads[i] != null)
				ads[i].SetActive(true);
		}

	}
}
