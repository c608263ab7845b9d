/// <summary>
/// Game state enum.
/// </summary>
public enum PGameState
{
    /// <summary>
    /// Values are explicit, so renumbering changes any stored or serialized integers.
    /// </summary>
    Prepare = 0,
    Playing = 1,
    Pause = 2,
    Revive = 3,
    PassLevel = 4,
    GameOver = 5
}
