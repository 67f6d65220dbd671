using UnityEngine;

/// <summary>
/// A power-up effect on the player, shown while its power-up runs.
/// </summary>
public class SpecialEffect : MonoBehaviour
{
    public void SetEnabled(bool value)
    {
        if (gameObject.activeSelf != value)
            gameObject.SetActive(value);
    }
}
