using UnityEngine;

/// <summary>Held by InventoryPanel; the scripts here use none of its members.</summary>
public class PadControlsManager : MonoBehaviour {
}
