using UnityEngine;

/// <summary>
/// Raises OnEnd once WaitingTime seconds of game time have passed, then removes itself.
/// </summary>
public class Waiter : MonoBehaviour
{
    public delegate void WaiterEventHandler();

    public event WaiterEventHandler OnEnd;

    public float WaitingTime { get; set; }

    private float startTime;

    private void Awake()
    {
        startTime = Time.time;
    }

    private void Update()
    {
        if (Time.time - startTime < WaitingTime)
            return;

        enabled = false;
        if (OnEnd != null)
            OnEnd();
        Destroy(this);
    }
}
