/// <summary>
/// The player's view: first person or third person.
/// </summary>
public enum GameType
{
    FPS,
    TPS
}
