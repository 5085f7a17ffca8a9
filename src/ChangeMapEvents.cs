using UnityEngine;

/// <summary>Left or right arrow of the race map.</summary>
public class ChangeMapEvents : MonoBehaviour
{
    public bool left;

    public delegate void Clicked(bool left);
    public event Clicked clickedd;

    // Sent by NGUI on a tap.
    private void OnClick()
    {
        if (clickedd != null)
            clickedd(left);
    }
}
