/*
 * Scene-wide holder for the obstacle list, reached through a static Instance that Awake assigns.
 */
using UnityEngine;
using System.Collections.Generic;

public class HidrancesProperties : MonoBehaviour
{
    public List<Obstacle> obstacles;

    public static HidrancesProperties Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }
}
