/*
 * Surrounds the player with four metallic barricade enemies at the start of each countdown. They
 * are removed when the day ends. The barricades list is the shared state between the two phases.
 * The PostDay branch kills and clears what the Countdown branch spawned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class RoadblockHex : Hex
{
    /// <summary>
    /// Holds only barricades spawned by this hex, for killing at PostDay.
    /// </summary>
    private List<EnemyUnit> barricades = new();
    
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string RepresentativeTalentIcon => "Barrier";

    public override void Activate()
    {
        base.Activate();
        tg.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase == LevelPhase.PostDay)
        {
            for (int i = 0; i < barricades.Count; i++)
            {
                EnemyUnit barricade = barricades[i];

                // Skips barricades that were already destroyed.
                if (barricade == null)
                {
                    continue;
                }
            
                barricade.Die(false);
            }
            // Cleared so the next countdown starts with an empty list.
            barricades.Clear();
        }

        // PostDay is not Countdown, so the cleanup phase also returns here.
        if (level_phase != LevelPhase.Countdown)
        {
            return;
        }

        for (int i = 0; i < 4; i++)
        {
            // Casts the loop index, so each of the first four Direction values gets one barricade.
            Direction random_direction = (Direction)i;
            Spawnpoint spawnpoint = tg.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
            // The offset is 4 units along the opposite of the direction value.
            Vector3 direction_offset = 4f * InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)];
            EnemyUnit barricade = tg.SpawnEnemyAtSpawnPoint(tg.BarricadePrefab, spawnpoint, EliteTraitType.Metallic);
            // Spawned at the matching spawnpoint, then moved to 4 units from the player's floored
            // position.
            barricade.transform.position = runManager.PlayerFlooredPosition + direction_offset;
            barricade.AbilityTags.Add("Hex");
            
            barricades.Add(barricade);
            // Called for each barricade right after it is added to the list.
            tg.RemoveEnemyRequirement(barricade);
        }
    }
}
