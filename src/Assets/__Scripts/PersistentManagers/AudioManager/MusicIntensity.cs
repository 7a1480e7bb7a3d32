/// <summary>
/// Music levels from None to High, plus menu, run-end and special tracks.
/// </summary>
public enum MusicIntensity
{
    None, Low, Medium, High, Menus, RunEnd, FinalDay, EndlessNightmare
}
