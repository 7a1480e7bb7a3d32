/*
 * After activation, each pack spawn adds two "Fly" enemies in each of the four directions. Each
 * fly is tagged "Hex" and shifted by a per-index offset so that the pair do not stack.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class StenchHex : Hex
{
    const int FLIES_TO_ADD = 2;
    const string FLY_REFERENCE = "Fly";

    LevelManager levelManager;

    public override string Description => string.Format(base.Description, FLIES_TO_ADD);

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string RepresentativeTalentIcon => "Haze";

    /// <summary>
    /// Both lists are indexed by fly number j, so FLIES_TO_ADD must stay at 3 or below.
    /// </summary>
    List<float> offsets = new() { 0f, 0.5f, 1f };

    List<float> heightOffsets = new() { 0f, 0.5f, -0.5f };

    public override void Activate()
    {
        base.Activate();
        levelManager = Manager.Get<LevelManager>();
        waveModeManager.OnPackSpawned.AddListener(OnPackSpawned);
    }

    void OnPackSpawned(int index)
    {
        EnemyUnit stinkfly = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == FLY_REFERENCE);

        // The values 0 to 3 are cast to Direction, giving four groups per pack.
        for (int i = 0; i < 4; i++)
        {
            Direction direction = (Direction)i;

            for (int j = 0; j < FLIES_TO_ADD; j++)
            {
                var enemy = waveModeManager.CreateEnemyUnitInDirection(stinkfly, direction, EliteTraitType.None);                
                enemy.AbilityTags.Add("Hex");

                // For East and West, offsets move along x and heightOffsets move along y; the
                // other directions swap the axes. With j=1 both cases add (0.5, 0.5).
                if(direction == Direction.East || direction == Direction.West)
                {
                    enemy.transform.position += (Vector3.right * offsets[j]) + (Vector3.up * heightOffsets[j]);
                }
                else
                {
                    enemy.transform.position += (Vector3.up * offsets[j]) + (Vector3.right * heightOffsets[j]);
                }
            }
        }
    }
}
