/// <summary>
/// The game scene (build index 7). Placeholder: the MainScene builder replaces this body.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
    }
}
