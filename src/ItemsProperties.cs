using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the scene's pickups (bottle, power-ups, portal end), reachable through Instance after
/// Awake.
/// </summary>
public class ItemsProperties : MonoBehaviour
{
    public List<Obstacle> obstacles;

    public static ItemsProperties Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }
}
