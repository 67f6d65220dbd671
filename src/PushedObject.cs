using UnityEngine;

/// <summary>
/// Marks a pooled object; Pushed is true while ObjectsPool has it out in the scene.
/// </summary>
public class PushedObject : MonoBehaviour
{
    public bool Pushed { get; set; }

    public static bool IsPushedObject(GameObject go)
    {
        PushedObject pushed = go.GetComponent<PushedObject>();
        return pushed != null && pushed.Pushed;
    }
}
