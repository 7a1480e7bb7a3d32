/*
 * Spawns two Speedy elite "Queen" enemies at the same moment, one heading East and one West. Each
 * is then shrunk to 0.75 scale and given half its health.
 */
using System.Collections.Generic;

public class BzzzPack : EnemyPack
{
    const int QUEENS_TO_SPAWN = 2;

    public override string Description => string.Format(base.Description, QUEENS_TO_SPAWN);
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeTalentIcon => "SummonQueen";
    /// <summary>
    /// Reports that this pack needs other packs alongside it.
    /// </summary>
    protected override bool RequiresAdditionalPacks => true;

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        // The count comes from this list, not from QUEENS_TO_SPAWN, which only feeds the
        // description.
        List<Direction> directions = new List<Direction>() { Direction.East, Direction.West };
        for (int i = 0; i < directions.Count; i++)
        {
            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Queen",
                SpawnTimeOffset = 0f,
                TravelDirection = directions[i],
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.Speedy,
            });
        }

        return participents;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        enemy.SetScaleMultiplier(0.75f, 0f);
        // A bonus ratio of -0.5 with reset_health cuts the Queen's health in half and sets her to
        // that new value.
        enemy.SetBonusHealthRatio(-0.5f, reset_health: true);
    }

}
