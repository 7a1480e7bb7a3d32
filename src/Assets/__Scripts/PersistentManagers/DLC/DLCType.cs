/// <summary>
/// Downloadable content items; Count comes last, so its value equals the number before it, 2.
/// </summary>
public enum DLCType
{
    WaveOfShadows, SupporterPack, Count
}
