/*
 * xUnit tests that build each screen through Scenes and drive it with Init calls, OnClick
 * messages, Continue and PlayerLoop frames. They assert on circles, arrows, city, cards, sounds
 * and page layout. Statics persist from test to test: Time.time only grows, and PlayerPrefs, the
 * SeasonController events and static handlers all remain. The tests therefore reset the prefs they
 * read and count only their own handlers' calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so the tests take the engine stand-in's static state one at a time.
public class MenuTests {
	static EventCircle[] Circles(EventsManagerGrouped map) {
		return map.line_container.transform.Select(t => t.GetComponent<EventCircle>()).ToArray();
	}

	static CardInfo[] Cards(IntroOutroPrefab intro) {
		return intro.charactersGrid.transform.Select(cell => cell.First().GetComponent<CardInfo>()).ToArray();
	}

	/// <summary>
	/// Redirects Console so UIPlaySound's lines can be read back; the output is not restored
	/// afterwards.
	/// </summary>
	static StringWriter Sounds() {
		StringWriter sounds = new StringWriter();
		Console.SetOut(sounds);
		return sounds;
	}

	[Fact]
	public void RaceMapLineLaysCirclesButtonsArrowsAndCity() {
		var (map, race) = Scenes.RaceMap();
		GameObject inited = null;
		// Uses assignment rather than +=, so it replaces whatever raceInited held from an earlier
		// test.
		EventsManagerGrouped.raceInited = (go, e) => inited = go;
		map.Init(Scenes.Line(3, 7, false, race));
		EventCircle[] c = Circles(map);
		Assert.Equal(11, c.Length);
		// Circles follow the eleven events of Scenes.Line for city 3, circle i holding event i +
		// 2, so c[5] is current event 7 and c[2] is event 4.
		Assert.Equal(new Vector3(0, 0, 0), c[5].transform.localPosition);
		Assert.Equal(new Vector3(-1024, 0, 0), c[2].transform.localPosition);
		Assert.Same(c[4].transform, c[5].previous);
		Assert.Equal(new[] { true, false, false, true, true, false }, new[] { c[4].passed, c[5].passed, c[6].passed, c[4].reached, c[5].reached, c[6].reached });
		// Events 2, 4 and 6 are even, hence replayable, and already passed; odd event 5 gets no
		// button, and event 7 gets one as the current event.
		Assert.Equal(new[] { 0, 2, 4, 5 }, c.Where(e => e.eventButton != null).Select(e => e.index));
		Assert.True(c[5].pulsing);
		Assert.Same(c[5].eventButton.gameObject, inited);
		Assert.True(map.b_left.gameObject.activeSelf && map.b_right.gameObject.activeSelf);
		Assert.False(map.b_right.GetComponent<BoxCollider>().enabled);
		Assert.Equal(City.Tokyo, map.cityManager.city);
		Assert.Null(map.cityManager.transition);
	}

	[Fact]
	public void WonRaceScrollsOnlyAfterTheCitysLastEvent() {
		var (map, race) = Scenes.RaceMap();
		int ended = 0;
		map.eventAnimationEnded += () => ended++;
		map.Init(Scenes.Line(3, 7, true, race));
		EventCircle won = Circles(map)[5];
		Assert.True(won.checkAnimated);
		Assert.False(won.eventButton.gameObject.activeSelf || won.eventButton.GetComponent<BoxCollider>().enabled);
		// A won race that is not the city's last raises eventAnimationEnded between 1.3 s and 1.5
		// s later and leaves the city unchanged.
		PlayerLoop.Run(1.3f);
		Assert.Equal(0, ended);
		PlayerLoop.Run(0.2f);
		Assert.Equal(1, ended);
		Assert.Null(map.cityManager.transition);

		// Event 8 is the last of city 3 (events 6-8), so winning it moves on to London and scrolls
		// the line, which is back at zero once the 0.5 s tween ends.
		map.Init(Scenes.Line(3, 8, true, race));
		PlayerLoop.Run(1.6f);
		Assert.Equal(new Vector3(0, 100, 0), Circles(map)[6].eventButton.localPosition);
		Assert.Equal(City.London, map.cityManager.city);
		Assert.Equal(CityManager.TransitionType.TranslateRight, map.cityManager.transition);
		Assert.True(map.line_container.transform.localPosition.x < 0);
		Assert.Equal(1, ended);
		PlayerLoop.Run(0.5f);
		Assert.Equal(2, ended);
		Assert.Equal(Vector3.zero, map.line_container.transform.localPosition);
	}

	[Fact]
	public void ArrowsPageCitiesOneScrollAtATime() {
		var (map, race) = Scenes.RaceMap();
		map.Init(Scenes.Line(3, 7, false, race));
		// The second tap arrives while the first scroll is still running and moves no page, so the
		// page stays at -1.
		map.b_left.gameObject.SendMessage("OnClick");
		map.b_left.gameObject.SendMessage("OnClick");
		Assert.Equal(-1, map.GetPage());
		Assert.Equal(City.Paris, map.cityManager.city);
		Assert.Equal(CityManager.TransitionType.TranslateLeft, map.cityManager.transition);
		PlayerLoop.Run(1f);
		map.b_right.gameObject.SendMessage("OnClick");
		Assert.Equal(0, map.GetPage());
		Assert.Equal(City.London, map.cityManager.city);

		// ForcedCityOffset is taken by the first ResetPage only; the second one goes back to page
		// 0.
		map.racesMap.ForcedCityOffset = 2;
		map.ResetPage();
		Assert.Equal(2, map.GetPage());
		map.ResetPage();
		Assert.Equal(0, map.GetPage());

		PlayerLoop.Run(1f);
		// Disabling the map hides the arrows, and a tap after that leaves the page alone.
		map.enabled = false;
		Assert.False(map.t_arrows.activeSelf);
		map.b_left.gameObject.SendMessage("OnClick");
		Assert.Equal(0, map.GetPage());
		map.enabled = true;
		// Reads the private delegate behind clickedd to check that re-enabling left exactly one
		// handler subscribed.
		FieldInfo handlers = typeof(ChangeMapEvents).GetField("clickedd", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Single(((Delegate)handlers.GetValue(map.b_left)).GetInvocationList());
		map.b_left.gameObject.SendMessage("OnClick");
		Assert.Equal(-1, map.GetPage());
	}

	[Fact]
	public void WithoutCurrentEventOrAfterTheFirstShowTheCityFades() {
		var (map, race) = Scenes.RaceMap();
		map.Init(Scenes.Line(3, -1, false, race));
		EventCircle[] c = Circles(map);
		Assert.All(c, e => Assert.True(e.passed && e.reached && !e.pulsing));
		// With no current event, all six even events from 2 to 12 are passed and replayable, so
		// each one gets a button.
		Assert.Equal(new[] { 0, 2, 4, 6, 8, 10 }, c.Where(e => e.eventButton != null).Select(e => e.index));
		Assert.Equal(CityManager.TransitionType.Fade, map.cityManager.transition);

		map.Init(Scenes.Line(3, 7, false, race));
		map.Init(Scenes.Line(1, 1, false, race));
		// Runs two 1/30 s frames, so any Destroy deferred to frame end has happened before the
		// circles are counted. City 1 has no earlier city, which gives 3 + 3 + 1 circles.
		PlayerLoop.Run(0.05f);
		Assert.Equal(7, Circles(map).Length);
		Assert.False(map.b_left.gameObject.activeSelf);
		Assert.Equal(City.Rome, map.cityManager.city);
		Assert.Equal(CityManager.TransitionType.Fade, map.cityManager.transition);
	}

	[Fact]
	public void ChapterIntroCrossesLastBossThenTurnsTheCurrentOne() {
		// PlayerPrefs keeps values from earlier tests, so the flag is cleared first.
		PlayerPrefs.SetInt("shownIntroOutro", 0);
		int screens = 0, continued = 0;
		IntroOutroPrefab.screenActivated += () => screens++;
		IntroOutroPrefab.continueToRace += () => continued++;
		StringWriter sounds = Sounds();
		IntroOutroPrefab intro = Scenes.Intro(13);
		Assert.Equal(1, screens);
		// Event 13 is in chapter 2 (13 / 6), which is shown as CHAPTER 3.
		Assert.Equal("CHAPTER 3", intro.l_chapter.text);
		CardInfo[] cards = Cards(intro);
		// Two full rows of maxPerLine 8.
		Assert.Equal(16, cards.Length);
		Assert.Equal(new[] { 0, 1 }, cards.Where(card => card.open).Select(card => card.item.characterIndex));
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, 16).Where(i => cards[i].transform.parent.GetComponent<CardCellBoss>().crossShown));
		intro.Continue();
		Assert.Equal(0, continued);

		PlayerLoop.Run(3f);
		Assert.Equal(2, cards[2].item.characterIndex);
		Assert.True(cards[2].open);
		// The count 6 comes before the upper-cased "races to duel" text from Strings.
		Assert.Equal("6 RACES TO DUEL", cards[2].selectedText);
		Assert.Equal(1f, intro.bottomBarAlpha.value);
		Assert.Equal("sound: defeat boss sound: new boss", string.Join(" ", sounds.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)));
		intro.Continue();
		Assert.Equal(1, continued);
		Assert.Equal(1, PlayerPrefs.GetInt("shownIntroOutro"));
	}

	[Fact]
	public void ChapterZeroTurnsItsCardWithoutCross() {
		StringWriter sounds = Sounds();
		// -1 matches no event, so GetChapterIndexGivenEvent gives chapter 0.
		IntroOutroPrefab intro = Scenes.Intro(-1);
		Assert.Equal("CHAPTER 1", intro.l_chapter.text);
		PlayerLoop.Run(2f);
		Assert.Equal("6 RACES TO DUEL", Cards(intro)[0].selectedText);
		Assert.Equal("sound: new boss", sounds.ToString().Trim());
	}

	[Fact]
	public void ReenabledIntroWaitsAgainAndDoesNotDoubleItsHandlers() {
		StringWriter sounds = Sounds();
		IntroOutroPrefab intro = Scenes.Intro(13);
		PlayerLoop.Run(3f);
		intro.gameObject.SetActive(false);
		PlayerPrefs.SetInt("shownIntroOutro", 0);
		intro.gameObject.SetActive(true);
		intro.Continue();
		Assert.Equal(0, PlayerPrefs.GetInt("shownIntroOutro"));
		PlayerLoop.Run(3f);
		// Two new-boss sounds, one for each time the intro became active.
		Assert.Equal(2, sounds.ToString().Split("new boss").Length - 1);
	}

	[Fact]
	public void InventoryTakesPanelWidthAndLaysOutPages() {
		InventoryPanel panel = Scenes.Inventory(1200);
		PlayerLoop.Run(0.01f);
		// Skips the prefabs holder and takes the inventory clone, whose pages InventoryPrefab
		// places one panel width apart: 0 and 1200.
		Transform[] pages = panel.transform.First(t => t.GetComponent<InventoryPrefab>() != null).ToArray();
		Assert.Equal(new[] { 0f, 1200f }, pages.Select(p => p.localPosition.x));
		Assert.False(pages[0].GetComponent<BoxCollider>().enabled);
		Assert.Null(pages[1].GetComponent<BoxCollider>());
	}
}
