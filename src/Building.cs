using UnityEngine;

/// <summary>
/// Data-only placement info for a building piece; it has no per-frame logic.
/// </summary>
public class Building : MonoBehaviour {
	public enum BuildingType { Roadside, Mountain, Risefield, Other }
	
	public BuildingType buildingType = BuildingType.Roadside;
	public float distance;
	public bool noLeft = false;
	public float length;
	public bool rotateLeft = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
