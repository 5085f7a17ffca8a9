using UnityEngine;

/// <summary>One event's circle on the race line.</summary>
public class EventCircle : MonoBehaviour
{
    public Transform t_eventHolder;

    public int index;
    public bool passed;
    public bool reached;
    /// <summary>The circle before this one on the line, null for the first.</summary>
    public Transform previous;
    public Transform eventButton;
    public bool pulsing;
    public bool checkAnimated;

    public void Init(int index, bool passed, bool reached, Transform previous)
    {
        this.index = index;
        this.passed = passed;
        this.reached = reached;
        this.previous = previous;
    }

    public void AddEvent(Transform t)
    {
        eventButton = t;
    }

    public void Pulse()
    {
        pulsing = true;
    }

    public void AnimateCheck()
    {
        checkAnimated = true;
    }
}
