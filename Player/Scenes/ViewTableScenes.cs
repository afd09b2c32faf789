/// <summary>
/// Scenes of a later issue (not built yet)
/// </summary>
public static class ViewTableScenes
{
    public static void Register()
    {
    }
}
