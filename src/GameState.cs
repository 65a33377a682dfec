/// <summary>
/// Names the game's phases: the menu, the game, an advert and the end.
/// </summary>
public enum GameState
{
    Menu,
    Game,
    Advert,
    EndGame
}
