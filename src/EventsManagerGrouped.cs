/*
 * Lays out a horizontal line of event circles spanning a previous, current and next city, and
 * slides that line one screen width to move between cities. Init places one circle per event from
 * LineData, marks passed and current events, attaches race buttons and tells cityManager which
 * city to show. If the current race was won, it either slides right after a delay or only raises
 * eventAnimationEnded. A slide starts a TweenPosition plus a city transition and sets isAnimating,
 * which blocks further slides until TweenComplete clears it, snaps the container back to zero and
 * raises eventAnimationEnded. page counts screens moved and gates the right arrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EventsManagerGrouped : MonoBehaviour
{
    public enum InitedSource
    {
        FirstTime,
        AfterTranslate,
        FromAnotherScreen,
    }


    public RacesMap racesMap;
    public CityManager cityManager;

    public GameObject line_container;
    public GameObject prefabCircle;
    public TweenPosition tp_line;

    /// <summary>
    /// Circles built by the latest Init; each Init replaces the list and destroys the previous
    /// circles only after the new ones exist.
    /// </summary>
    private List<GameObject> circles;
    private int activeId = 0;
    private float circle_dx;
    private float screenW;
    /// <summary>
    /// Vertical UI range onto which an event's posY fraction is mapped linearly, so posY 0.5 lands
    /// at 0.
    /// </summary>
    private float maxY = 380f;
    private float minY = -380f;
    /// <summary>
    /// UI units per screen pixel, used to turn Screen.width into the width the line is laid out in.
    /// </summary>
    private float scrCoef = 1f;
    /// <summary>
    /// Track of the first event in the previous, current and next groups; 0 when a group is empty,
    /// and 0 is treated as "no city" everywhere below.
    /// </summary>
    private City cityIdP;
    private City cityIdC;
    private City cityIdN;
    private SeasonController.RaceEvent raceEvent;
    /// <summary>
    /// The first non-animated show sets the city directly; later ones fade into it.
    /// </summary>
    private bool wasShown = false;

    public GameObject t_arrows;
    public ChangeMapEvents b_left;
    public ChangeMapEvents b_right;
    
    public delegate void AnimationEvt();
    public event AnimationEvt eventAnimationEnded;
    public event AnimationEvt animationEnded;
    public event AnimationEvt animationStarted;

    /// <summary>
    /// Static hook called from Init with the current event's button and event.
    /// </summary>
    public static RaceInited raceInited;
    public delegate void RaceInited(GameObject race, SeasonController.RaceEvent race_event);

    /// <summary>
    /// eventsP, eventsC and eventsN are the event groups placed one screen left, centred and one
    /// screen right; prevEvent and nextEvent sit two screens away.
    /// </summary>
    public struct LineData
    {
        public bool raceWon;
        public bool animateCurEvent;
        public List<SeasonController.RaceEvent> eventsP;
        public List<SeasonController.RaceEvent> eventsC;
        public List<SeasonController.RaceEvent> eventsN;
        public SeasonController.RaceEvent prevEvent;
        public SeasonController.RaceEvent nextEvent;
        public SeasonController.RaceEvent currentEvent;

        public GameObject prefabRace;
    }

    private void OnEnable()
    {
        b_left.clickedd += DisplaceClicked;
        b_right.clickedd += DisplaceClicked;
    }

    private void OnDisable()
    {
        t_arrows.SetActive(false);
        b_left.clickedd -= DisplaceClicked;
        b_right.clickedd -= DisplaceClicked;
    }

    private bool forRevenge = false;
    private bool isAnimating = false;
    /// <summary>
    /// 0 at the home position and lowered by PrevPage; the right arrow is usable only while it is
    /// below 0.
    /// </summary>
    private int page = 0;

    public void Init(LineData lineData, bool t_forRevenge=false)
    {
        forRevenge = t_forRevenge;

        raceEvent = lineData.currentEvent;

        cityIdC = (City)(lineData.eventsC.Count > 0 ? lineData.eventsC[0].TrackID : 0);
        cityIdP = (City)(lineData.eventsP.Count > 0 ? lineData.eventsP[0].TrackID : 0);
        cityIdN = (City)(lineData.eventsN.Count > 0 ? lineData.eventsN[0].TrackID : 0);

        b_left.gameObject.SetActive(cityIdP != 0);
        b_right.gameObject.SetActive(cityIdN != 0);
        // The right arrow can be visible because a next city exists yet still be disabled while
        // page is not below 0.
        if(b_right.gameObject.activeSelf)
            MyTools.SetButtonActive(b_right.gameObject, page < 0);

        // Example: manualHeight 720 on a 1080-pixel-high screen gives 0.667, so a 1920-pixel width
        // becomes screenW 1280.
        scrCoef = (float)MenuController.Instance.GetComponent<UIRoot>().manualHeight / Screen.height;

        circle_dx = (Screen.width*scrCoef - 500f)*0.5f;
        screenW = Screen.width*scrCoef;
        float screenHalfW = screenW*0.5f;

        List<GameObject> tmp_circles = circles;
        circles = new List<GameObject>();

        List<SeasonController.RaceEvent> all_events = new List<SeasonController.RaceEvent>();
        List<Vector3> all_pos = new List<Vector3>();
        // x is screenW times (posX plus the group offset) minus half the width. With screenW 1280
        // and posX 0.25, a current event lands at -320 and a next-group event at 960; posY 0.25
        // gives y -190.
        if (lineData.prevEvent != null)
        {
            all_events.Add(lineData.prevEvent);
            all_pos.Add(new Vector3(screenW*(lineData.prevEvent.posX - 2f) - screenHalfW, minY + lineData.prevEvent.posY*(maxY - minY), 0));
        }
        // Events are appended in the same prev, P, C, N, next order as their positions, so
        // all_events[i] matches all_pos[i].
        all_events.AddRange(lineData.eventsP);
        all_events.AddRange(lineData.eventsC);
        all_events.AddRange(lineData.eventsN);
        for (int i = 0; i < lineData.eventsP.Count; i++)
        {
            all_pos.Add(new Vector3(screenW*(lineData.eventsP[i].posX - 1f) - screenHalfW, minY + lineData.eventsP[i].posY*(maxY - minY), 0));
        }
        for (int i = 0; i < lineData.eventsC.Count; i++)
        {
            all_pos.Add(new Vector3(screenW*lineData.eventsC[i].posX - screenHalfW, minY + lineData.eventsC[i].posY*(maxY - minY), 0));
        }
        for (int i = 0; i < lineData.eventsN.Count; i++)
        {
            all_pos.Add(new Vector3(screenW*(lineData.eventsN[i].posX + 1f) - screenHalfW, minY + lineData.eventsN[i].posY*(maxY - minY), 0));
        }
        if (lineData.nextEvent != null)
        {
            all_events.Add(lineData.nextEvent);
            all_pos.Add(new Vector3(screenW*(lineData.nextEvent.posX + 2f) - screenHalfW, minY + lineData.nextEvent.posY*(maxY - minY), 0));
        }

        
        bool cityWon2Handle = false;

        for (int i = 0; i < all_events.Count; i++)
        {
            circles.Add(NGUITools.AddChild(line_container, prefabCircle));
            circles[i].transform.localPosition = all_pos[i];

            EventCircle eCircle = circles[i].GetComponent<EventCircle>();
            // Arguments are the index, whether the event comes strictly before the current one,
            // whether it is not after it (both true when there is no current event) and the
            // previous circle's transform.
            eCircle.Init(i, raceEvent == null || all_events[i].eventID < raceEvent.eventID, raceEvent == null || !(all_events[i].eventID > raceEvent.eventID), i > 0 ? circles[i - 1].transform : null);

            // Passed replayable events get a button raised 100 units above their circle.
            if ((raceEvent == null || all_events[i].eventID < raceEvent.eventID) && all_events[i].replayable)
            {
                EventButton eButton = NGUITools.AddChild(eCircle.t_eventHolder.gameObject, lineData.prefabRace).GetComponent<EventButton>();
                eCircle.AddEvent(eButton.transform);
                eButton.transform.localPosition = new Vector3(0,100,0);
                eButton.racesMap = racesMap;
                eButton.Init(all_events[i]);
            }

            if (raceEvent != null && all_events[i].eventID == raceEvent.eventID)
            {
                EventButton eButton = NGUITools.AddChild(eCircle.t_eventHolder.gameObject, lineData.prefabRace).GetComponent<EventButton>();
                eCircle.AddEvent(eButton.transform);
                eCircle.Pulse();

                eButton.Init(raceEvent);

                if (raceInited != null)
                    raceInited(eButton.gameObject, raceEvent);

                // A won race disables the button's collider and keeps it raised only if the race
                // can be replayed.
                if (lineData.raceWon)
                {
                    eButton.GetComponent<BoxCollider>().enabled = false;
                    if (all_events[i].replayable)
                        eButton.transform.localPosition = new Vector3(0, 100, 0);
                    else
                        eButton.Hide();
                    eCircle.AnimateCheck();
                    // Slide on only when a next group exists and this is the last listed event of
                    // its track. Example: winning the second of two track-5 events whose follower
                    // is a next-group event sets it true.
                    cityWon2Handle = lineData.eventsN.Count > 0 && (i == all_events.Count-1 || all_events[i].TrackID != all_events[i + 1].TrackID);
                }
                else
                {
                    eButton.racesMap = racesMap;

                    if (lineData.animateCurEvent)
                        eButton.Show(false);
                }
            }
        }

        if (raceEvent != null)
        {
            if (lineData.raceWon)
            {
                if (cityWon2Handle)
                    StartCoroutine(DisplaceWonCity());
                else
                    StartCoroutine(ChangeEvent());

                cityManager.SetCity(cityIdC, forRevenge);
            }
            else if (!lineData.animateCurEvent)
            {
                if (wasShown)
                    cityManager.ChangeCity(cityIdC, CityManager.TransitionType.Fade, forRevenge);
                else
                {
                    cityManager.SetCity(cityIdC, forRevenge);
                    wasShown = true;
                }
            }
        }
        else
            cityManager.ChangeCity(cityIdC, CityManager.TransitionType.Fade, forRevenge);

        if (tmp_circles != null)
        {
            for (int i = 0; i < tmp_circles.Count; i++)
            {
                NGUITools.Destroy(tmp_circles[i]);
            }
        }
        
    }

    /// <summary>
    /// Waits 1.4 seconds so the check animation can play, then slides right; page is left
    /// unchanged.
    /// </summary>
    IEnumerator DisplaceWonCity()
    {
        yield return new WaitForSeconds(1.4f);
        DisplaceRight();
    }

    /// <summary>
    /// Returns false without doing anything while a slide is running. Moving the container by
    /// -screenW brings the next-group events, laid out at +1 screen, into view.
    /// </summary>
    private bool DisplaceRight()
    {
        if (isAnimating)
            return false;

        isAnimating = true;

        if (animationStarted != null)
            animationStarted();

        TweenPosTo(new Vector3(-screenW, 0, 0));

        cityManager.ChangeCity(cityIdN, CityManager.TransitionType.TranslateRight, forRevenge);
        return true;
    }

    /// <summary>
    /// Mirror of DisplaceRight: +screenW brings the previous group into view.
    /// </summary>
    private bool DisplaceLeft()
    {
        if (isAnimating)
            return false;

        isAnimating = true;

        if (animationStarted != null)
            animationStarted();

        TweenPosTo(new Vector3(screenW, 0, 0));

        cityManager.ChangeCity(cityIdP, CityManager.TransitionType.TranslateLeft, forRevenge);
        return true;
    }

    /// <summary>
    /// Restarts the tween from wherever the container currently is.
    /// </summary>
    private void TweenPosTo(Vector3 to)
    {
        tp_line.from = line_container.transform.localPosition;
        tp_line.to = to;
        tp_line.ResetToBeginning(false);
        tp_line.PlayForward();
    }

    public bool CanDisplaceLeft()
    {
        return cityIdP != 0;
    }

    /// <summary>
    /// Depends on page only, not on whether a next city exists.
    /// </summary>
    public bool CanDisplaceRight()
    {
        return page < 0;
    }

    /// <summary>
    /// page changes only when the slide actually started.
    /// </summary>
    public bool NextPage()
    {
        bool res = DisplaceRight();
        if (res)
            page++;
        return res;
    }

    public bool PrevPage()
    {
        bool res = DisplaceLeft();
        if (res)
            page--;

        return res;
    }
    
    /// <summary>
    /// Takes any pending offset from racesMap and clears it there, so the offset is applied once.
    /// </summary>
    public void ResetPage()
    {
        page = racesMap.ForcedCityOffset;
        racesMap.ForcedCityOffset = 0;
    }

    public int GetPage()
    {
        return page;
    }

    public void PageDecr()
    {
        page--;
    }

    public void PageInc()
    {
        page++;
    }

    /// <summary>
    /// Ignores a click toward a side that has no city.
    /// </summary>
    private void DisplaceClicked(bool left)
    {
        if (left)
        {
            if (cityIdP != 0)
                PrevPage();
        }
        else
        {
            if (cityIdN != 0)
                NextPage();
        }
    }

    public City GetPCity()
    {
        return cityIdP;
    }

    public City GetNCity()
    {
        return cityIdN;
    }

    /// <summary>
    /// Same delay as DisplaceWonCity but signals the end without sliding.
    /// </summary>
    IEnumerator ChangeEvent()
    {
        yield return new WaitForSeconds(1.4f);

        if (eventAnimationEnded != null)
            eventAnimationEnded();
    }

    /// <summary>
    /// Clears the lock set by DisplaceRight and DisplaceLeft and returns the container to the
    /// origin.
    /// </summary>
    public void TweenComplete()
    {
        isAnimating = false;

        line_container.transform.localPosition = Vector3.zero;

        if (eventAnimationEnded != null)
            eventAnimationEnded();
    }

    public float GetMaxY()
    {
        return maxY;
    }

    public float GetMinY()
    {
        return minY;
    }
}
