// In increasing speed: LevelManager steps through them by value.
public enum SpeedType
{
    Normal, Fast, VeryFast, ExtremelyFast
}
