/// <summary>
/// Whether the player is at the home screen or playing a round.
/// </summary>
public enum GameState
{
    GameStateHome,
    GameStatePlaying
}
