/// <summary>City ids, as a race event's TrackID gives them; 0 means "no city".</summary>
public enum City
{
    None,
    Rome,
    Paris,
    Tokyo,
    London,
    Cairo,
    Rio,
}
