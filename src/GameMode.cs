/// <summary>
/// The values of GameManager.PlayerData.GameMode: training missions are 0, survival is 1.
/// </summary>
public static class GameMode
{
    public const int Training = 0;
}
