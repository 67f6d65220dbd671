using UnityEngine;

/// <summary>
/// The dragon's fire across the road.
/// </summary>
public class DragonsFireController : MonoBehaviour
{
    public void SetRoadHeight(float height)
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x, height, p.z);
    }
}
