/*
 * Sends two Googlies in the same random direction. A small, weak one spawns at once and a large,
 * tough one follows 2 seconds later.
 */
using System.Collections.Generic;

public class MeAndMySonPack : EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Common;
    protected override bool RequiresAdditionalPacks => true;
    public override string RepresentativeTalentIcon => "SurpriseFactor";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        Direction random_direction = InputManager.GetRandomDirection();
        // The large Googly is raised by 0.5 only when travelling East or West. For North or South
        // the offset is 0.
        float offset = (random_direction == Direction.East || random_direction == Direction.West ) ? 0.5f : 0f;

        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        // The large one is listed first but spawns later because of its 2 second offset. It has
        // scale 1.25 and health ratio 2.5, against 0.85 and -0.5 for the small one.
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Googly",
            SpawnTimeOffset = 2f,
            TravelDirection = random_direction,
            HeightOffset = offset,
            EliteTrait = EliteTraitType.None,
            ScaleMultiplier = 1.25f,
            BonusHealthRatio = 2.5f
        });
        participents.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Googly",
            SpawnTimeOffset = 0f,
            TravelDirection = random_direction,
            HeightOffset = 0f,
            EliteTrait = EliteTraitType.None,
            ScaleMultiplier = 0.85f,
            BonusHealthRatio = -0.5f
        });
        return participents;
    }
}
