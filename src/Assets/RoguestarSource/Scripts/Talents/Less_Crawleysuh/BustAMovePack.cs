/*
 * Builds a two-Buster wave: Busters arrive from the east and west together, each with 100% bonus
 * health and 1.15 scale. On spawn, each Buster gets fixed calm and enraged speeds, and the
 * player's direction drives when it enrages. The pack sets RequiresAdditionalPacks, and EnemyName
 * is virtual.
 */
using System.Collections.Generic;

public class BustAMovePack : EnemyPack 
{
    private List<Direction> spawnDirections;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string RepresentativeTalentIcon => "DiscoInferno";
    protected override bool RequiresAdditionalPacks => true;
    protected virtual string EnemyName => "Buster";

    public BustAMovePack()
    {
        spawnDirections = new List<Direction>() { Direction.East, Direction.West };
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
                BonusHealthRatio = 1f,
                ScaleMultiplier = 1.15f
            });
        }

        return listToReturn;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // Only Busters have these speed and enrage settings, so other enemies are left as spawned.
        if (!(enemy is Buster))
            return;

        Buster busterEnemy = enemy as Buster;
        
        // Calm speed is 0.6 and enraged speed is 1.25. The flag below makes the player's direction
        // control the switch between them.
        busterEnemy.UnEnragedMovementSpeed = 0.6f;
        busterEnemy.EnragedMovementSpeed = 1.25f;
        busterEnemy.EnrageDrivenByPlayerDirection = true;
    }
}
