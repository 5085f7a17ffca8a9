using UnityEngine;

public class InventoryPrefab : MonoBehaviour {

	/// <summary>Set by InventoryPanel before it adds the inventory.</summary>
	public static float panelWidth;

	void Awake () {
		// Pages sit one panel width apart.
		int i = 0;
		foreach (Transform child in transform) {
			if (child.GetComponent<InventoryPage>() != null)
				child.localPosition = new Vector3(panelWidth * i++, 0, 0);
		}
	}
}
