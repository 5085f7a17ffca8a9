/*
 * Turns off this object's BoxCollider on start, if it has one.
 */
using UnityEngine;

public class InventoryPage : MonoBehaviour {

	private BoxCollider boxColl;

	// Use this for initialization
	void Start () {
		boxColl = GetComponent<BoxCollider>();
		if (boxColl != null) {
			boxColl.enabled = false;
		}
	}
}
