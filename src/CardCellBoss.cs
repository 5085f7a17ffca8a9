/*
 * Records whether a boss card's cell shows its cross. When the cross is shown, it starts a
 * coroutine that raises the static animationStarted at once and animationFinished crossDuration
 * seconds later.
 */
using System.Collections;
using UnityEngine;

/// <summary>Cell of a boss card; a beaten boss's cell crosses it out.</summary>
public class CardCellBoss : MonoBehaviour {

	public delegate void Action ();
	public static event Action animationStarted;
	public static event Action animationFinished;

	public float crossDuration = 0.5f;
	public bool crossShown;

	public void ShowCross (bool show, CardInfo card) {
		crossShown = show;
		if (show)
			StartCoroutine(AnimateCross());
	}

	private IEnumerator AnimateCross () {
		if (animationStarted != null)
			animationStarted ();
		yield return new WaitForSeconds(crossDuration);
		if (animationFinished != null)
			animationFinished ();
	}
}
