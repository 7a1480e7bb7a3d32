/*
 * On every pack spawn, creates four speedy Smushrooms, one per direction value 0 through 3. Each
 * one has extra health and 1.25 scale. Each is thrown in a 1.5-second spinning jump to a point 3.5
 * units along the reverse of its travel direction. Collision is off and particles on until
 * landing. Each is tagged "Hex" so DeathsBreathHex skips it on death.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class MycoticHex : Hex
{
    private const string SMUSHROOM_REFERENCE = "Smushroom";

    /// <summary>
    /// Passed to SetBonusHealthRatio with true as the second argument.
    /// </summary>
    private const float SMUSHROOM_HEALTH_INCREASE = 2f;
    
    private const float SMUSHROOM_SCALE_INCREASE = 1.25f;
    
    public override TalentRarity Rarity => TalentRarity.Mythic;
    public override string RepresentativeTalentIcon => "ExtraLife";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.OnPackSpawned.AddListener(OnPackSpawned);
    }

    private void OnPackSpawned(int index)
    {
        // Looked up by reference name once per pack and reused for all four spawns.
        EnemyUnit smushroom_prefab = tg.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == SMUSHROOM_REFERENCE);

        for (int i = 0; i < 4; i++)
        {
            // Casts the loop index, so the four spawns use the first four Direction values.
            Direction direction = (Direction)i;
            EnemyUnit smushroom = waveModeManager.CreateEnemyUnitInDirection(smushroom_prefab, direction, EliteTraitType.Speedy);
            smushroom.SetBonusHealthRatio(SMUSHROOM_HEALTH_INCREASE, true);
            smushroom.SetScaleMultiplier(SMUSHROOM_SCALE_INCREASE, 0.5f);
            smushroom.IgnoreCollision = true;
            smushroom.SetParticleStatus(true);
            smushroom.AbilityTags.Add("Hex");

            float minimum_distance_from_player = 3.5f;
            // Equal bounds make the distance always exactly 3.5.
            float maximum_distance_from_player = 3.5f;
            Vector3 offset_in_player_direction = InputManager.DirectionVectors[InputManager.GetOppositeDirection(smushroom.CurrentTravelDirection)] * Random.Range(minimum_distance_from_player, maximum_distance_from_player);

            if (direction is Direction.East or Direction.West)
            {
                // East and West targets are raised by 0.5 units.
                offset_in_player_direction += Vector3.up * 0.5f;
            }
            
            // Equal bounds fix the jump at 1.5 seconds, so all four land together.
            float jump_duration = Random.Range(1.5f, 1.5f);
            Tween tween = smushroom.transform.DOJump(offset_in_player_direction, 1f, 1, jump_duration);
            smushroom.transform.DORotate(new Vector3(0f, 0f, 720f), 1, RotateMode.FastBeyond360);
            
            tween.onComplete += () =>
            {
                smushroom.UpdateDefaultPosition();
                smushroom.IgnoreCollision = false;
                smushroom.SetParticleStatus(false);
            };
        }
    }
}
