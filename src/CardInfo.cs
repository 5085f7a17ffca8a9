using UnityEngine;

/// <summary>A card: closed (its back) or an item's face; its prefab has a BoxCollider.</summary>
public class CardInfo : MonoBehaviour {

	public Item item;
	public int back;
	public bool open;
	public bool selected;
	public string selectedText;

	public void InitItem (Item item, bool showNew) {
		this.item = item;
	}

	public void InitClosed (int back) {
		item = null;
		this.back = back;
		open = false;
	}

	public void SetOpen (bool open) {
		this.open = open;
	}

	/// <summary>The card no longer takes taps.</summary>
	public void Deactivate () {
		GetComponent<BoxCollider>().enabled = false;
	}

	public void ShowSelected (bool selected, bool animate, string text) {
		this.selected = selected;
		selectedText = text;
	}
}
