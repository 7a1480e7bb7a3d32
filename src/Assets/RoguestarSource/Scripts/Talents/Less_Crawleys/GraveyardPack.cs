/*
 * Raises five Bone Piles around the player, 0.25 s apart (offsets 0 to 1 s). Each appears 2–4
 * units from the player's floored position, on the side opposite its travel direction, and grows
 * from zero size to its normal scale.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;

public class GraveyardPack : EnemyPack 
{
	private const int BONEPILES_TO_SPAWN = 5;
	private const float TIME_BETWEEN_SPAWNS = 0.25f;

    public override string Description { get { return string.Format(base.Description, BONEPILES_TO_SPAWN); } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string RepresentativeEnemyReference { get { return "Bone Pile"; } }

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        Direction previous_direction = Direction.None;

        for (int i = 0; i < BONEPILES_TO_SPAWN; i++)
        {
            // Each call gets a list holding the previous pick. On the first pass that pick is
            // Direction.None.
            Direction new_direction = InputManager.GetRandomDirection(new List<Direction>() { previous_direction });

            listToReturn.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Bone Pile",
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = new_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None
            });

            previous_direction = new_direction;
        }

        return listToReturn;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        float dist = Random.Range(2f, 4f);
        Vector3 playerDistOffset = (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy.CurrentTravelDirection)] * dist);

        Vector3 destination = runManager.PlayerFlooredPosition + playerDistOffset;
        enemy.transform.position = destination;
        // Scale is set to zero first, so the next call grows the enemy from nothing to its own
        // scaleMultiplier. The second argument is 0.5.
        enemy.transform.localScale = Vector3.zero;
        enemy.SetScaleMultiplier(enemy.scaleMultiplier, 0.5f);
    }
}
