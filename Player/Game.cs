/// <summary>
/// The game's scenes and prefabs
/// <para> Description: Registers every scene and Resources prefab with the engine, as the built game holds them </para>
/// </summary>
public static class Game
{
    private static bool _isRegistered;

    public static void Register()
    {
        if (_isRegistered)
        {
            return;
        }
        _isRegistered = true;

        MenuScenes.Register();
        ViewTableScenes.Register();
        PredictNumberScenes.Register();
        PayoutScenes.Register();
    }
}
