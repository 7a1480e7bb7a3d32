/*
 * Builds a two-enemy wave: Skelebobs arrive from the north and the south at the same moment, each
 * with 50% bonus health and 1.15 scale. On spawn, each Skelebob's bone pile is made immune.
 * EnemyName is virtual, and a subclass that names a non-Skelebob enemy gets that enemy with no
 * extra change.
 */
using System.Collections.Generic;

public class FinalRequestPack : EnemyPack 
{
    /// <summary>
    /// Set in the constructor; its count decides how many enemies are generated, one for each
    /// direction.
    /// </summary>
    private List<Direction> spawnDirections;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string RepresentativeTalentIcon => "Averice";
    protected virtual string EnemyName => "Skelebob";

    public FinalRequestPack()
    {
        spawnDirections = new List<Direction>() { Direction.North, Direction.South };
    }

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        for (int i = 0; i < spawnDirections.Count; i++)
        {
            listToReturn.Add(new EnemyWaveParticipent()
            {
                EnemyReference = EnemyName,
                SpawnTimeOffset = 0f,
                TravelDirection = spawnDirections[i],
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None,
                BonusHealthRatio = 0.5f,
                ScaleMultiplier = 1.15f
            });
        }

        return listToReturn;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // The immunity is set only on Skelebobs. Any other enemy type is left as spawned.
        if (!(enemy is Skelebob))
            return;

        Skelebob skelebobEnemy = enemy as Skelebob;
        skelebobEnemy.BonePileIsImmune = true;
    }
}
