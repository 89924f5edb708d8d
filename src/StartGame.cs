/*
 * Survives scene loads and checks once per real-time second until the analytics singleton exists.
 * It then reports the game start and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AnalyticsPack;

public class StartGame : MonoBehaviour {
	private void Awake() {
		DontDestroyOnLoad(this);
		StartCoroutine(CheckAnalytics());
	}

	private IEnumerator CheckAnalytics() {
		while (!Analytics.Instance) {
			yield return new WaitForSecondsRealtime(1f);
		}
		Analytics.Instance.events.StartGame();
		Destroy(gameObject);
	}
}
