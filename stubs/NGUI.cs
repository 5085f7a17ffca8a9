// Small working replacement of the NGUI toolkit (global namespace, as the scripts use it): only the
// members the game's scripts call. Nothing is drawn; UIPlaySound prints the sound it would play.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools {
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		return UnityEngine.Object.Instantiate(prefab, parent.transform);
	}

	public static void Destroy(GameObject obj) {
		UnityEngine.Object.Destroy(obj);
	}
}

public class UIRoot : MonoBehaviour {
	public int manualHeight;
}

public class UIPanel : MonoBehaviour {
	public float width;
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIPlaySound : MonoBehaviour {
	public void Play() {
		Console.WriteLine("  sound: " + gameObject.name);
	}
}

// Lays its children out in cells, maxPerLine to a row.
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool repositionNow;

	private void Update() {
		if (repositionNow)
			Reposition();
	}

	public void Reposition() {
		repositionNow = false;
		int i = 0;
		foreach (Transform child in transform) {
			child.localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0);
			i++;
		}
	}
}

// While enabled, springs its parent so that this object comes to the parent's origin.
public class UICenterOnChild : MonoBehaviour {
	public float springStrength = 8f;

	private void Update() {
		Transform parent = transform.parent;
		Vector3 target = new Vector3(-transform.localPosition.x, -transform.localPosition.y, 0);
		if (parent != null)
			parent.localPosition = Vector3.Lerp(parent.localPosition, target, Math.Min(1f, springStrength * Time.deltaTime));
	}
}

// Plays while enabled: runs its factor to the end of its direction, then calls onFinished.
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public List<Action> onFinished = new List<Action>();
	private float factor;
	private int direction = 1;

	protected abstract void Sample(float t);

	public void ResetToBeginning(bool play) {
		factor = direction > 0 ? 0f : 1f;
		Sample(factor);
		enabled = play;
	}

	public void PlayForward() {
		direction = 1;
		enabled = true;
	}

	public void PlayReverse() {
		direction = -1;
		enabled = true;
	}

	private void Update() {
		factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
		Sample(factor);
		if (factor == (direction > 0 ? 1f : 0f)) {
			enabled = false;
			foreach (Action finished in onFinished.ToArray())
				finished();
		}
	}
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	protected override void Sample(float t) {
		transform.localPosition = Vector3.Lerp(from, to, t);
	}
}

public class TweenRotation : UITweener {
	public Vector3 from, to;

	protected override void Sample(float t) {
		transform.localEulerAngles = Vector3.Lerp(from, to, t);
	}
}

public class TweenAlpha : UITweener {
	public float from, to = 1f;
	public float value;

	protected override void Sample(float t) {
		value = from + (to - from) * t;
	}
}
