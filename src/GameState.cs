/// <summary>
/// Six game states; Game is zero and therefore the default value.
/// </summary>
public enum GameState
{
    Game,
    Pause,
    Death,
    Passed,
    Other,
    Menu
}
