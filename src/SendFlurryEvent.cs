/*
 * Button target whose SetStringEvent takes a string and does nothing.
 */
using UnityEngine;

public class SendFlurryEvent : MonoBehaviour {

	public void SetStringEvent (string strEvent) {
	}
}
