using UnityEngine;

/// <summary>
/// Holds the survival skybox, reachable through Instance after Awake.
/// </summary>
public class SkyboxesProperties : MonoBehaviour
{
    public Material survivalSkybox;

    public static SkyboxesProperties Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }
}
