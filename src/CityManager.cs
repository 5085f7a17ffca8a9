using UnityEngine;

/// <summary>Shows the city behind the race map: which city, how it came in, and the revenge look.</summary>
public class CityManager : MonoBehaviour
{
    public enum TransitionType
    {
        Fade,
        TranslateLeft,
        TranslateRight,
    }

    public City city;
    public bool forRevenge;
    /// <summary>null when the city was set at once.</summary>
    public TransitionType? transition;

    public void SetCity(City city, bool forRevenge)
    {
        this.city = city;
        this.forRevenge = forRevenge;
        transition = null;
    }

    public void ChangeCity(City city, TransitionType transition, bool forRevenge)
    {
        SetCity(city, forRevenge);
        this.transition = transition;
    }
}
