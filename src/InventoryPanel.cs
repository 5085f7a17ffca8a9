/*
 * On start, stores this panel's width in InventoryPrefab.panelWidth and then adds the inventory
 * prefab as a child.
 */
using UnityEngine;

public class InventoryPanel : MonoBehaviour {

	public GameObject inventoryPrefab;
	private GameObject inventoryPrefabAdded;

	public PadControlsManager padControlsManager;

	// Use this for initialization
	void Start () {
		InventoryPrefab.panelWidth = GetComponent<UIPanel>().width;
		inventoryPrefabAdded = NGUITools.AddChild (gameObject, inventoryPrefab);
	}
}
