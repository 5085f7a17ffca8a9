using UnityEngine;

/// <summary>The race button over an event's circle; its prefab has a BoxCollider.</summary>
public class EventButton : MonoBehaviour
{
    public RacesMap racesMap;
    public SeasonController.RaceEvent raceEvent;

    public void Init(SeasonController.RaceEvent raceEvent)
    {
        this.raceEvent = raceEvent;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(bool animate)
    {
        gameObject.SetActive(true);
    }
}
