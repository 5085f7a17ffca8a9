/*
 * Builds each demo screen in code. A root is made inactive, its children and components are added
 * and wired, and then the root is activated so every Behaviour wakes in one pass. Load destroys
 * the previous root at once and puts a fresh inactive prefabs holder under the new one. Objects
 * under that holder never become active in the hierarchy, so only their clones wake. The static
 * constructor fills SeasonController's shared event list once, and Line reads that list to build
 * the race map's input.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each screen's objects as its scene would: inactive, fields set, then activated. Loading a
/// screen unloads the one before. Prefabs sit under an inactive holder, so they never wake.
/// </summary>
public static class Scenes {
	private static GameObject scene;
	private static GameObject prefabs;

	/// <summary>
	/// Event i has TrackID 1 + i/3 and chapter i/6. For example, event 7 is in city 3 (Tokyo),
	/// chapter 1, at position 0.5, and is not replayable because its id is odd.
	/// </summary>
	static Scenes() {
		// Six cities of three events each; six events make a chapter.
		for (int i = 0; i < 18; i++)
			SeasonController.Instance.events.Add(new SeasonController.RaceEvent { eventID = i, TrackID = 1 + i / 3, posX = 0.25f * (1 + i % 3), posY = 0.25f * (1 + i % 3), replayable = i % 2 == 0, chapter = i / 6 });
	}

	public static (EventsManagerGrouped map, GameObject prefabRace) RaceMap() {
		Screen.width = 2048;
		Screen.height = 1536;
		GameObject root = Load("UI Root");
		root.AddComponent<UIRoot>().manualHeight = 768;
		root.AddComponent<MenuController>();
		EventsManagerGrouped map = Add("races map", root).AddComponent<EventsManagerGrouped>();
		map.racesMap = map.gameObject.AddComponent<RacesMap>();
		map.cityManager = map.gameObject.AddComponent<CityManager>();
		map.line_container = Add("line", map.gameObject);
		map.tp_line = map.line_container.AddComponent<TweenPosition>();
		map.tp_line.duration = 0.5f;
		// The tween stays disabled so it does not play on activation; whenever it finishes a run,
		// it calls the map's TweenComplete.
		map.tp_line.enabled = false;
		map.tp_line.onFinished.Add(map.TweenComplete);
		map.prefabCircle = Add("circle", prefabs);
		map.prefabCircle.AddComponent<EventCircle>().t_eventHolder = Add("event holder", map.prefabCircle).transform;
		map.t_arrows = Add("arrows", map.gameObject);
		map.b_left = Add("left", map.t_arrows).AddComponent<ChangeMapEvents>();
		map.b_left.left = true;
		map.b_right = Add("right", map.t_arrows).AddComponent<ChangeMapEvents>();
		GameObject prefabRace = Add("race button", prefabs);
		prefabRace.AddComponent<EventButton>();
		// MyTools.SetButtonActive and the tests read these buttons' BoxCollider; without one,
		// GetComponent would return null.
		foreach (GameObject button in new[] { map.b_left.gameObject, map.b_right.gameObject, prefabRace })
			button.AddComponent<BoxCollider>();
		// Up to this point every AddComponent found the root inactive, so no Awake ran. Activation
		// now calls Awake and OnEnable on the root's Behaviours first, then on each child's.
		root.SetActive(true);
		return (map, prefabRace);
	}

	// The line around a city, as the map's caller builds it; current -1 for none.
	public static EventsManagerGrouped.LineData Line(int city, int current, bool raceWon, GameObject prefabRace) {
		// For city 3, eventsP holds events 3-5, eventsC 6-8 and eventsN 9-11, with prevEvent as
		// event 2 and nextEvent as event 12: eleven events in all. For city 1, eventsP is empty
		// and prevEvent is null. currentEvent is null when no event has the id, as with -1.
		List<SeasonController.RaceEvent> events = SeasonController.Instance.events;
		return new EventsManagerGrouped.LineData {
			raceWon = raceWon,
			eventsP = events.FindAll(e => e.TrackID == city - 1),
			eventsC = events.FindAll(e => e.TrackID == city),
			eventsN = events.FindAll(e => e.TrackID == city + 1),
			prevEvent = events.FindLast(e => e.TrackID == city - 2),
			nextEvent = events.Find(e => e.TrackID == city + 2),
			currentEvent = events.Find(e => e.eventID == current),
			prefabRace = prefabRace,
		};
	}

	public static IntroOutroPrefab Intro(int lastPlayedEventID) {
		// Set before the intro is built, so the value is in place when the intro's components
		// wake.
		UserSettings.Instance.GetProgress().LastPlayedEventID = lastPlayedEventID;
		GameObject root = Load("chapter intro");
		IntroOutroPrefab intro = root.AddComponent<IntroOutroPrefab>();
		intro.l_chapter = Add("chapter", root).AddComponent<UILabel>();
		intro.charactersGrid = Add("grid", root).AddComponent<UIGrid>();
		// UIGrid divides by maxPerLine when it repositions, so zero would throw
		// DivideByZeroException.
		intro.charactersGrid.maxPerLine = 8;
		intro.cardPrefab = Add("card", prefabs);
		intro.cardPrefab.AddComponent<CardInfo>();
		intro.cardPrefab.AddComponent<BoxCollider>();
		intro.cardCellPrefab = Add("card cell", prefabs);
		intro.cardCellPrefab.AddComponent<CardCellBoss>();
		intro.cardCellPrefab.AddComponent<UICenterOnChild>().enabled = false;
		intro.bottomBarAlpha = Add("bottom bar", root).AddComponent<TweenAlpha>();
		intro.bottomBarAlpha.duration = 0.3f;
		intro.bottomBarAlpha.enabled = false;
		intro.defeatBossSound = Add("defeat boss", root).AddComponent<UIPlaySound>();
		intro.newBossSound = Add("new boss", root).AddComponent<UIPlaySound>();
		root.SetActive(true);
		return intro;
	}

	public static InventoryPanel Inventory(float width) {
		GameObject root = Load("inventory panel");
		root.AddComponent<UIPanel>().width = width;
		InventoryPanel panel = root.AddComponent<InventoryPanel>();
		panel.inventoryPrefab = Add("inventory", prefabs);
		panel.inventoryPrefab.AddComponent<InventoryPrefab>();
		Add("page 1", panel.inventoryPrefab).AddComponent<InventoryPage>().gameObject.AddComponent<BoxCollider>();
		Add("page 2", panel.inventoryPrefab).AddComponent<InventoryPage>();
		root.SetActive(true);
		return panel;
	}

	/// <summary>
	/// DestroyImmediate removes the old screen's Behaviours and coroutines now rather than at frame
	/// end, so none of them run while the next screen is built.
	/// </summary>
	private static GameObject Load(string name) {
		if (scene != null)
			Object.DestroyImmediate(scene);
		scene = new GameObject(name);
		scene.SetActive(false);
		prefabs = Add("prefabs", scene);
		prefabs.SetActive(false);
		return scene;
	}

	private static GameObject Add(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
