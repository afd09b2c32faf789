/// <summary>
/// Scenes of a later issue (not built yet)
/// </summary>
public static class PredictNumberScenes
{
    public static void Register()
    {
    }
}
