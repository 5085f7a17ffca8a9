using UnityEngine;

public class RacesMap : MonoBehaviour
{
    /// <summary>Page the race line opens on next; ResetPage takes it once.</summary>
    public int ForcedCityOffset;
}
