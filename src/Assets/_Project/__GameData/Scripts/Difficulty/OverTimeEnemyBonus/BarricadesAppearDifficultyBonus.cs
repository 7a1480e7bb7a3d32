/*
 * Never drawn at random. Add subscribes to level phase changes; from then on, barricade enemies
 * appear near the player at every night countdown and are killed when the day ends. Each schedule
 * entry whose night has been reached adds one barricade, so the count grows from night 4 onward.
 * Spawned barricades are kept in a list so that PostDay can kill them all.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BarricadesAppearDifficultyBonus : EnemyDifficultyBonus
{
    #region Constructor

    public BarricadesAppearDifficultyBonus ()
    {
        barricadeSpawnNights = new List<int>() { 4, 8, 12, 16 };
        barricadeDirection = new List<Direction>() { Direction.West, Direction.East, Direction.North, Direction.South };
        barricades = new List<EnemyUnit>();
    }
    #endregion

    #region Variables
    private List<int> barricadeSpawnNights;
    private List<Direction> barricadeDirection;
    private List<EnemyUnit> barricades;
    #endregion

    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => false;
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.OnLevelPhaseEntered.AddListener (OnLevelPhaseEntered);
    }

    public override void Remove ()
    {
        return;
    }
    #endregion

    private void OnLevelPhaseEntered (LevelPhase level_phase)
    {
        // Null entries are skipped, each barricade dies through Die(false), and the list is
        // emptied before the next countdown refills it.
        if (level_phase == LevelPhase.PostDay)
        {
            for (int i = 0; i < barricades.Count; i++)
            {
                EnemyUnit barricade = barricades[i];
                if (barricade == null)
                    continue;
                barricade.Die (false);
            }
            barricades.Clear();
        }
        if (level_phase != LevelPhase.Countdown)
            return;
        for (int i = 0; i < barricadeSpawnNights.Count; i++)
        {
            int night = barricadeSpawnNights[i];
            // The nights are listed in ascending order, so the first night not yet reached ends
            // the loop. Night 9, for example, spawns the west and east barricades for nights 4 and
            // 8.
            if (levelManager.CurrentNight < night)
                return;
            int index = barricadeSpawnNights.IndexOf (night);
            Direction direction = barricadeDirection[index];
            Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault (s => s.FaceDirection == direction);
            // The barricade is placed 4 units from the player's floored position, along the
            // direction opposite to its listed one.
            Vector3 offset = 4 * InputManager.DirectionVectors[InputManager.GetOppositeDirection (direction)];
            EnemyUnit barricade = levelManager.SpawnEnemyAtSpawnPoint (levelManager.BarricadePrefab, spawnpoint, EliteTraitType.Metallic);
            barricade.transform.position = runManager.PlayerFlooredPosition + offset;
            barricades.Add (barricade);
            levelManager.RemoveEnemyRequirement (barricade);
        }
    }
}
