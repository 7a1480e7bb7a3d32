/*
 * Spawns four Lorge at the same moment, one for each Direction value from 0 to 3. Each one's
 * weight is cut to a third of its normal value.
 */
using System.Collections.Generic;

public class FeatherTouchPack : EnemyPack
{
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeEnemyReference => "Lorge";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        // Casting the loop index 0 to 3 to Direction gives one participant per enum value in that
        // range.
        for(int i = 0; i < 4; i++)
        {
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Lorge",
                SpawnTimeOffset = 0f,
                TravelDirection = (Direction)i,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None,
            });
        }
        return participents;
    }
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // The override is worked out from the current Weight. A weight of 9, for example, becomes
        // 3.
        enemy.WeightOverride = enemy.Weight / 3f;
    }
}
