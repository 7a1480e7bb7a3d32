/// <summary>
/// The two game modes a value can name: Standard and Waves.
/// </summary>
public enum GameMode
{
    Standard, Waves
}
