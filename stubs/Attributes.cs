// Stand-in for the Unity engine's inspector attribute (UnityEngine.HideInInspector). Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HideInInspector : System.Attribute
    {
    }
}
