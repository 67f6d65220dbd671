using UnityEngine;

/// <summary>
/// An object whose look depends on the game mode.
/// </summary>
public class SurvivalObject : MonoBehaviour
{
    public Texture normalTexture;
    public Texture survivalTexture;

    public void SetTexture(GameController.GameMode mode)
    {
        GetComponent<Renderer>().material.mainTexture = mode == GameController.GameMode.Survival ? survivalTexture : normalTexture;
    }
}
