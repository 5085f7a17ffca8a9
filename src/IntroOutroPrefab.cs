/*
 * Shows a chapter-progress screen of 16 character cards and reveals the card for the current
 * chapter. On enable it rebuilds the grid: cards before the current chapter are shown open, the
 * current chapter's card is face-down and is the one to be centred, and later cards stay closed.
 * When CardCellBoss reports that its cross animation has finished, or straight away for chapter 0,
 * RotateCard flips the current card and reveals its character. Only after that flip does Continue
 * raise continueToRace.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroOutroPrefab : MonoBehaviour
{

	public UILabel l_chapter;
	public UIGrid charactersGrid;

	public GameObject cardPrefab;
	public GameObject cardCellPrefab;

	public TweenAlpha bottomBarAlpha;

	public UIPlaySound defeatBossSound;
	public UIPlaySound newBossSound;

	public delegate void Action ();
	public static event Action continueToRace;

	public delegate void ScreenActivated ();
	public static event ScreenActivated screenActivated;

	/// <summary>
	/// Reset on every enable and set only at the end of RotateCard, so Continue does nothing until
	/// the reveal is done.
	/// </summary>
	private bool animationOver = false;

	private Transform transRotate;
	private int currentChapter;
	private UICenterOnChild centerScript;

	void OnEnable() {

		animationOver = false;

		if (screenActivated != null)
			screenActivated ();

		CardCellBoss.animationFinished += CardCrossAnimtionFinished;
		CardCellBoss.animationStarted += CardCrossAnimtionStarted;

		// The index is zero-based; the label adds one, so index 2 shows chapter 3.
		currentChapter = SeasonController.Instance.GetChapterIndexGivenEvent( UserSettings.Instance.GetProgress ().LastPlayedEventID );

		l_chapter.text = Strings.Instance.get_u ("CHAPTER") + " " + (currentChapter + 1);
		
		ClearGrid (ref charactersGrid);

		// Example with currentChapter 2: cells 0 and 1 open, cell 1 is the one passed true to
		// ShowCross, cell 2 is face-down, and cells 3 to 15 are closed.
		for (int i = 0; i < 16; i ++) {
			GameObject tCell = NGUITools.AddChild(charactersGrid.gameObject, cardCellPrefab);
			GameObject t = NGUITools.AddChild(tCell, cardPrefab);
			t.GetComponent<BoxCollider>().enabled = false;
			CardInfo card = t.GetComponent<CardInfo>();
			if (i < currentChapter) {
				card.InitItem(ItemGenerator.HelperGenerateCharacterItem(i), false);
				card.SetOpen(true);
				if (currentChapter > 0)
					tCell.GetComponent<CardCellBoss>().ShowCross(i == currentChapter - 1, card);
			} else if (i == currentChapter) {
				card.InitClosed(4);
				transRotate = t.transform;
				// Kept for CardCrossAnimtionFinished and RotateCard; chapter 0 gets no cross, so
				// its rotation starts here.
				centerScript = tCell.GetComponent<UICenterOnChild>();
				centerScript.springStrength = 100;
				if (i == 0)
					StartCoroutine(RotateCard (ItemGenerator.HelperGenerateCharacterItem(0), t.transform, 0, 1, true));

			}
			else {
				card.InitClosed(4);
			}
		}

		charactersGrid.repositionNow = true;
		charactersGrid.Reposition ();
	}

	void OnDisable() {
		CardCellBoss.animationFinished -= CardCrossAnimtionFinished;
		CardCellBoss.animationStarted -= CardCrossAnimtionStarted;
	}

	public void Continue() {
		if (animationOver) {
			PlayerPrefs.SetInt ("shownIntroOutro", 1);

			if (continueToRace != null)
				continueToRace ();
		}
	}

	/// <summary>
	/// Children are gathered first and then destroyed, so the grid's transform is not changed while
	/// it is being enumerated.
	/// </summary>
	public void ClearGrid(ref UIGrid grid) {
		
		List<GameObject> tChars = new List<GameObject>() ;
		foreach (Transform t in grid.transform) {
			tChars.Add(t.gameObject);
		}
		
		for (int i = tChars.Count - 1; i >= 0; i--) {
			// Detaching each child takes it out of the grid at once, before the Reposition that
			// runs later in OnEnable.
			tChars[i].transform.parent = null;
			NGUITools.Destroy(tChars[i].gameObject);
			tChars[i] = null;
		}
		tChars.Clear();
	}

	private void CardCrossAnimtionStarted() {
		defeatBossSound.Play ();
	}

	public void CardCrossAnimtionFinished() {
		// A weaker spring than the 100 set in OnEnable, so the centring move is slower.
		centerScript.springStrength = 4;
		StartCoroutine(RotateCard(ItemGenerator.HelperGenerateCharacterItem(currentChapter), transRotate, 0.5f, 0.75f, true));
	}

	private IEnumerator RotateCard(Item item, Transform transformIn, float centerDelay = 0, float rotateDelay = 0, bool playSound = false) {
		yield return new WaitForSeconds(centerDelay);
		centerScript.enabled = true;
		yield return new WaitForSeconds(rotateDelay);
		if (playSound)
			newBossSound.Play();

		// Turns the card 90 degrees so it is edge-on, swaps its face, and then reverses the tween
		// back to facing front.
		var twRot = transformIn.gameObject.AddComponent<TweenRotation>();
		twRot.duration = 0.2f;
		twRot.from = Vector3.zero;
		twRot.to = new Vector3(0,90,0);
		twRot.ResetToBeginning(false);
		twRot.PlayForward();

		yield return new WaitForSeconds(twRot.duration);
		ShowItem(item, transformIn);
		twRot.PlayReverse();
		yield return new WaitForSeconds(twRot.duration);

		animationOver = true;
		bottomBarAlpha.enabled = true;
		CardInfo ci = transformIn.GetComponent<CardInfo>();
		ci.ShowSelected(true, false, "6 " + Strings.Instance.get_u("_x_races_to_duel"));
	}

	private void ShowItem(Item drop, Transform tCard) {

		CardInfo card = tCard.GetComponent<CardInfo>();

		card.InitItem(drop, false);
		card.SetOpen(true);
		card.Deactivate();
	}
}
