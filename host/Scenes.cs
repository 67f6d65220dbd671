using UnityEngine;

/// <summary>
/// The scenes in build order; the index of each AddScene is its build index.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EnginePlayer.AddScene("FirstLoad", MenuScenes.FirstLoad);
        EnginePlayer.AddScene("Second", MenuScenes.Second);
        EnginePlayer.AddScene("MainMenu", MenuScenes.MainMenu);
        EnginePlayer.AddScene("GameMode", MenuScenes.GameMode);
        EnginePlayer.AddScene("Options", MenuScenes.Options);
        EnginePlayer.AddScene("Standings", MenuScenes.Standings);
        EnginePlayer.AddScene("Store", MenuScenes.Store);
        EnginePlayer.AddScene("MainScene", MainScene.Build);
        EnginePlayer.AddScene("SelectMode", SelectModeScene.Build);
    }
}
