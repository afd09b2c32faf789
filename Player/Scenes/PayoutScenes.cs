/// <summary>
/// Scenes of a later issue (not built yet)
/// </summary>
public static class PayoutScenes
{
    public static void Register()
    {
    }
}
