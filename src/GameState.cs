/// <summary>
/// The game's states, in order: the bud spins only in the states before FAIL.
/// </summary>
public enum GameState
{
    START,
    RUNTIME,
    PAUSE,
    FAIL,
    END,
    CAPTURE
}
