using System.Collections.Generic;

/// <summary>
/// A hidden Waves mode challenge that plays a fixed wave of enemy packs, as WavesModeManager reads it
/// </summary>
public abstract class WavesTrailerChallenge : ChallengeData
{
    public abstract List<EnemyPack> WaveOverride { get; }
    public override GameMode GameMode => GameMode.Waves;
    public override bool IsHidden => true;
}
