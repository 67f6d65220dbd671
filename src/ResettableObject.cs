using UnityEngine;

/// <summary>
/// Remembers where the object was when the scene started and puts it back on Restart.
/// </summary>
public class ResettableObject : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;

    private void Awake()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    public void Restart()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
