using UnityEngine;

public static class MyTools
{
    /// <summary>A button takes taps only while its collider is on.</summary>
    public static void SetButtonActive(GameObject button, bool active)
    {
        button.GetComponent<BoxCollider>().enabled = active;
    }
}
