using UnityEngine;

/// <summary>
/// Holds the vehicle model prefabs and the fall settings, reachable through Instance after Awake.
/// </summary>
public class CharactersProperties : MonoBehaviour
{
    public GameObject TheFatDragonAnimation;
    public GameObject HoverBoardAnimation;
    public GameObject StolenCapeAnimation;
    public GameObject UFOFromPlutoAnimation;
    public GameObject Item5Animation;
    public GameObject Item6Animation;
    public GameObject Item7Animation;

    public float MinFallShifted;
    public float MaxFallShifted;

    public static CharactersProperties Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        Instance = this;
    }
}
