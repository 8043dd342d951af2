/// <summary>
/// State of the current run, held in GameState.state.
/// </summary>
public enum eGameState
{
    running,
    dead,
    mission_complete
}
