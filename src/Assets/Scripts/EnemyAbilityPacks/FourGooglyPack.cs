/*
 * Sends four Googlies at the same moment, one each heading North, South, East and West. All four
 * share the EliteTrait value, which is virtual so a subclass can turn them into elites. EchoPack
 * also falls back to this type when it cannot find a previous pack.
 */
using System.Collections.Generic;

public class FourGooglyPack : EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeEnemyReference => "Googly";
    /// <summary>
    /// Read once for each participant. An override returning something other than None makes all
    /// four Googlies carry that trait.
    /// </summary>
    public virtual EliteTraitType EliteTrait => EliteTraitType.None;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Googly",
            SpawnTimeOffset = 0f,
            TravelDirection = Direction.North,
            HeightOffset = 0f,
            EliteTrait = EliteTrait
        });
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Googly",
            SpawnTimeOffset = 0f,
            TravelDirection = Direction.South,
            HeightOffset = 0f,
            EliteTrait = EliteTrait
        });
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Googly",
            SpawnTimeOffset = 0f,
            TravelDirection = Direction.East,
            HeightOffset = 0f,
            EliteTrait = EliteTrait
        });
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Googly",
            SpawnTimeOffset = 0f,
            TravelDirection = Direction.West,
            HeightOffset = 0f,
            EliteTrait = EliteTrait
        });
        return participents;
    }
}
