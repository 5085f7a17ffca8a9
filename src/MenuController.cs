using UnityEngine;

/// <summary>Sits on the UI root.</summary>
public class MenuController : MonoBehaviour
{
    public static MenuController Instance;

    private void Awake()
    {
        Instance = this;
    }
}
