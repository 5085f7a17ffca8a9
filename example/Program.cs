/*
 * Runs the race map, the chapter intro and the inventory panel in turn. Each screen is built by
 * Scenes, which destroys the screen before it. The screens are driven by Init calls, by taps sent
 * as OnClick messages and by PlayerLoop.Run frames on simulated time, and each screen's state is
 * printed after each step. Time.time, PlayerPrefs and the static event handlers added here carry
 * over from one screen to the next.
 */
using System;
using System.Linq;
using UnityEngine;

// Loads each screen as its scene would and runs it with the engine stand-in's player loop.
public static class Program {
	public static void Main() {
		var (map, race) = Scenes.RaceMap();
		map.eventAnimationEnded += () => Console.WriteLine($"  eventAnimationEnded at {Time.time:0.00} s");
		Console.WriteLine("Race map: Init, current event 7 in the middle city (3)");
		map.Init(Scenes.Line(3, 7, false, race));
		// 0.1 s runs three frames of 1/30 s, which is enough for Start and the first Updates to
		// run.
		PlayerLoop.Run(0.1f);
		PrintMap(map);
		Console.WriteLine("Tap on the left arrow, then 1 s");
		// Acts as an NGUI tap: OnClick on the left arrow raises its clickedd event with left set
		// to true.
		map.b_left.gameObject.SendMessage("OnClick");
		PlayerLoop.Run(1f);
		PrintMap(map);
		Console.WriteLine("Init with event 8, the middle city's last, won; then 3 s");
		map.Init(Scenes.Line(3, 8, true, race));
		PlayerLoop.Run(3f);
		PrintMap(map);

		IntroOutroPrefab.continueToRace += () => Console.WriteLine("  continueToRace fired");
		Console.WriteLine("Chapter intro, last played event 13; Continue pressed at once");
		IntroOutroPrefab intro = Scenes.Intro(13);
		// The tests expect a Continue this early not to fire continueToRace yet.
		intro.Continue();
		PrintIntro(intro);
		Console.WriteLine("3 s later, Continue pressed");
		PlayerLoop.Run(3f);
		intro.Continue();
		PrintIntro(intro);

		InventoryPanel panel = Scenes.Inventory(1200);
		// 0.01 s is shorter than one 1/30 s frame. Run still steps once whenever the span is
		// positive, so exactly one frame runs.
		PlayerLoop.Run(0.01f);
		Console.WriteLine($"Inventory, one frame: panelWidth {InventoryPrefab.panelWidth}");
		// The panel root's children include the prefabs holder, so the search picks the object
		// that carries InventoryPrefab, whose children are the laid-out pages.
		foreach (Transform page in panel.transform.First(t => t.GetComponent<InventoryPrefab>() != null)) {
			BoxCollider collider = page.GetComponent<BoxCollider>();
			Console.WriteLine($"  {page.gameObject.name} at {page.localPosition}, collider {(collider == null ? "none" : collider.enabled ? "on" : "off")}");
		}
	}

	static void PrintMap(EventsManagerGrouped map) {
		foreach (Transform t in map.line_container.transform) {
			EventCircle c = t.GetComponent<EventCircle>();
			Transform b = c.eventButton;
			Console.WriteLine($"  circle {c.index} at {t.localPosition}: passed {c.passed}, reached {c.reached}, " + (c.previous == null ? "first" : $"after {c.previous.GetComponent<EventCircle>().index}")
				+ (c.pulsing ? ", pulses" : "") + (c.checkAnimated ? ", check" : "")
				+ (b == null ? "" : !b.gameObject.activeSelf ? ", button hidden" : $", button at {b.localPosition}, taps {b.GetComponent<BoxCollider>().enabled}"));
		}
		Console.WriteLine($"  arrows: left {map.b_left.gameObject.activeSelf}, right {map.b_right.gameObject.activeSelf} (taps {map.b_right.GetComponent<BoxCollider>().enabled});"
			+ $" page {map.GetPage()}; city {map.cityManager.city} by {map.cityManager.transition?.ToString() ?? "setting it at once"}; line at {map.line_container.transform.localPosition}\n");
	}

	static void PrintIntro(IntroOutroPrefab intro) {
		Console.Write($"  {intro.l_chapter.text}; cards:");
		foreach (Transform cell in intro.charactersGrid.transform) {
			CardInfo card = cell.First().GetComponent<CardInfo>();
			Console.Write((card.open ? $" boss {card.item.characterIndex}" : " closed") + (cell.GetComponent<CardCellBoss>().crossShown ? " crossed" : "") + (card.selected ? $" \"{card.selectedText}\";" : ";"));
		}
		Console.WriteLine($"\n  bottom bar alpha {intro.bottomBarAlpha.value}; shownIntroOutro {PlayerPrefs.GetInt("shownIntroOutro")}\n");
	}
}
