/*
 * A tree enemy that, unless it is a copy, spawns twins on Start: one by default, or
 * TwinCountOverride. It links every member of the group so that the death of any member enrages
 * the others, which swaps their animator controller and raises their speed to
 * EnragedMovementSpeed. Twins are placed next to the original in its own lane, or at spawn points
 * for other directions when random lanes are on, and are spaced out by how many twins each lane
 * already has. The original then forwards bonus health and scale changes to every twin it created.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class TreedleTwin : TreeEnemyUnit
{
    /// <summary>
    /// Set by a linked unit's death and never cleared here, so the speed stays at
    /// EnragedMovementSpeed for the rest of the unit's life.
    /// </summary>
    public bool IsEnraged;
    /// <summary>
    /// Copies spawn no twins, give 1 experience instead of 4, and do not forward health or scale
    /// changes.
    /// </summary>
    public bool IsCopy;
    public UnityEvent<EnemyUnit> OnTwinCreated = new UnityEvent<EnemyUnit>();
    public float EnragedMovementSpeed = 2.25f;
    private const float MINIMUM_OFFSET_RANGE = 0.65f;
    private const float MAXIMUM_OFFSET_RANGE = 0.75f;
    private const float MINIMUM_ORTHOGONAL_OFFSET_RANGE = 0.15f;
    private const float MAXIMUM_ORTHOGONAL_OFFSET_RANGE = 0.25f;
    public RuntimeAnimatorController EnragedAnimationController;
    /// <summary>
    /// Null lets the level's HasLongLost flag decide; a value overrides it.
    /// </summary>
    public bool? TwinsSpawnInRandomLanesOverride;

    /// <summary>
    /// Filled only on the original, with every twin it spawned.
    /// </summary>
    private List<TreedleTwin> AllTwins = new List<TreedleTwin>();

    public int TwinCountOverride = -1;

    public override string LongDescription => string.Format(base.LongDescription, EnragedMovementSpeed.ToString("0.0"));
    public override float BaseMovementSpeed => this.IsEnraged ? this.EnragedMovementSpeed : 0.75f;

    public override int BaseCollisionDamage => 5;

    public override int MaxHealthPoints => 6;

    public override int BaseExperienceValue => !this.IsCopy ? 4 : 1;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Medium;

    protected override void Start()
    {
        base.Start();

        if (this.IsCopy)
            return;

        // A negative override (default -1) means one twin; 0 spawns none.
        var treedles_to_spawn = this.TwinCountOverride >= 0 ? this.TwinCountOverride : 1;

        bool spawn_in_random_lanes = this.TwinsSpawnInRandomLanesOverride.HasValue ? 
                                      this.TwinsSpawnInRandomLanesOverride.Value : 
                                      this.levelManager.HasLongLost;

        //Create a list of directions that don't match our own
        var available_directions = new List<Direction>();
        //Gather a list of all possible directions for spawning
        var unused_available_directions = new List<Direction>();
        //Keep track of how many twins were created in each direction
        var twins_by_direction = new Dictionary<Direction, int>();
        // Covers the first four Direction values. Each gets a count of zero, and all except the
        // current travel direction become candidates for random lanes.
        for (int i = 0; i < 4; i++)
        {
            twins_by_direction.Add((Direction)i, 0);

            var new_direction = (Direction)i;
            if (new_direction != this.CurrentTravelDirection)
            {
                available_directions.Add(new_direction);
            }
        }

        for (int i = 0; i < treedles_to_spawn; i++)
        {
            var treedle_twin = (TreedleTwin)SpawnUnit(this.levelManager.TreedleTwinPrefab);
            treedle_twin.IsCopy = true;
            treedle_twin.EnragedMovementSpeed = EnragedMovementSpeed;

            //Positive or Negative offset for the opposite direction
            float opposite_direction_sign = UnityEngine.Random.value < 0.5f ? 1.0f : -1.0f;

            //How much distance is between each Treedle twins
            var main_axis_offset = UnityEngine.Random.Range(MINIMUM_OFFSET_RANGE, MAXIMUM_OFFSET_RANGE);
            //How much distance twins should have orthographically to the travel direction
            var orthogonal_axis_offset = UnityEngine.Random.Range(MINIMUM_ORTHOGONAL_OFFSET_RANGE, MAXIMUM_ORTHOGONAL_OFFSET_RANGE);

            //Defaults for twins travelling the same direction
            var travel_position = this.transform.position;
            var travel_direction = this.currentFaceDirection;

            Vector3 orthogonal_axis_sign;
            Vector3 position_offset = Vector3.zero;

            if (spawn_in_random_lanes)
            {
                // Lanes are drawn without replacement, and the pool is refilled when empty. For
                // example, with three candidate directions and five twins, three distinct lanes
                // are used before any lane repeats.
                if (unused_available_directions.Count <= 0)
                    unused_available_directions = available_directions.ToList();

                var random_direction = unused_available_directions[UnityEngine.Random.Range(0, unused_available_directions.Count)];
                unused_available_directions.Remove(random_direction);
                // Uses the position of the first spawn point facing the chosen direction.
                travel_position = this.levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction).transform.position;
                travel_direction = random_direction;
                //Updates the Sprite
                treedle_twin.SetFacingDirection(random_direction);
            }

            // Twins already in this lane; each extra twin is placed one more main-axis step out.
            int twins_per_direction = twins_by_direction[travel_direction];

            //Left / Right
            if (travel_direction == Direction.North || travel_direction == Direction.South)
            {
                // North and South put the main offset on the vertical axis and the sideways offset
                // on the horizontal one; East and West do the reverse. Both offsets share the same
                // random sign.
                position_offset += (Vector3.up * opposite_direction_sign * main_axis_offset);
                orthogonal_axis_sign = Vector3.right * opposite_direction_sign * orthogonal_axis_offset;
            }
            //Up / Down
            else
            {
                // For example, the second twin in an East lane with sign +1, main 0.7 and side 0.2
                // lands at the lane position plus 2 × (0.7, 0) + (0, 0.2) = (1.4, 0.2).
                position_offset += (Vector3.right * opposite_direction_sign * main_axis_offset);
                orthogonal_axis_sign = Vector3.up * opposite_direction_sign * orthogonal_axis_offset;
            }

            //Add the twins offset as well as the position from Y offset
            treedle_twin.transform.position = travel_position + ((twins_per_direction + 1) * position_offset) + orthogonal_axis_sign;
            twins_by_direction[travel_direction]++;
            //Copies eachother for more reliable updating.
            this.SetCopy(treedle_twin);
            treedle_twin.SetCopy(this);

            // Links the new twin both ways with every earlier twin, so every pair in the group
            // listens for the other's death.
            for (int i2 = 0; i2 < this.AllTwins.Count; i2++)
            {
                this.AllTwins[i2].SetCopy(treedle_twin);
                treedle_twin.SetCopy(this.AllTwins[i2]);
            }

            this.AllTwins.Add(treedle_twin);
            OnTwinCreated.Invoke(treedle_twin);
        }
    }

    public override void SetBonusHealthRatio(float health_ratio, bool reset_health = true)
    {
        // The base update applies to every unit. Only the original then pushes the same ratio to
        // its twins, which stop after their own base call, so the change does not loop back.
        base.SetBonusHealthRatio(health_ratio, reset_health);

        if (this.IsCopy)
            return;

        for (int i = 0; i < this.AllTwins.Count; i++)
        {
            // Destroyed twins compare equal to null in Unity and are skipped.
            if (this.AllTwins[i] == null)
                continue;
            this.AllTwins[i].SetBonusHealthRatio(health_ratio, reset_health);
        }
    }

    public override Tween SetScaleMultiplier(float scale_ratio, float scale_duration = 0.5f)
    {
        // The twins are scaled first; the returned tween is the original's own.
        if (!this.IsCopy)
        {
            for (int i = 0; i < this.AllTwins.Count; i++)
            {
                if (this.AllTwins[i] == null)
                    continue;

                this.AllTwins[i].SetScaleMultiplier(scale_ratio, scale_duration);
            }
        }

        return base.SetScaleMultiplier(scale_ratio, scale_duration);
    }

    private void SetCopy(TreedleTwin treedle_twin)
    {
        // Matches the linked twin's bonus health ratio to this unit's and snaps its scale with a
        // zero-duration change. When the target is the original, both calls also forward to every
        // twin already in AllTwins.
        treedle_twin.SetBonusHealthRatio(this.BonusHealthRatio);
        treedle_twin.SetScaleMultiplier(this.scaleMultiplier, 0f);

        // Enrages this unit when the linked unit dies; the dying unit passed in is not used.
        treedle_twin.OnUnitDied.AddListener(Enrage);
    }
    private void Enrage(Unit enemy)
    {
        this.IsEnraged = true;
        this.Animator.runtimeAnimatorController = this.EnragedAnimationController;
        this.SetFacingDirection(this.currentFaceDirection);
    }
}
