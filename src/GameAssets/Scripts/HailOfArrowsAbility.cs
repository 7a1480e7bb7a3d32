/*
 * Attack buff ability with two charges that, for the next two basic attacks, fires an extra attack
 * in each direction other than the one the buffed attack travelled. It opts out of proccing on
 * talent or ability attacks and on later shots in a group, while the extra attacks it fires are
 * flagged as coming from an ability.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HailOfArrowsAbility : AttackBuffAbility
{
    public override string ReferenceName => "Hail of Arrows";
    public override string Description => $"Your next {BaseNumberOfAttacksBuffed} basic attacks fire in all 4 directions";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BaseNumberOfAttacksBuffed);
    }

    public override int BaseCost => 0;

    public override float BaseCooldown => 20;

    public override int BaseNumberOfAttacksBuffed => 2;

    public override bool ProcFromTalentOrAbilityAttacks => false;

    /// <summary>
    /// Only the first shot of a multi-shot basic attack triggers the spread.
    /// </summary>
    public override bool ProcOnShotsBeyondFirstInBasicAttack => false;

    public Color BasicAttackColour
    {
        get
        {
            return colourManager.GetGeneralAbilityColour();
        }
    }

    public override int BaseMaxCharges => 2;

    protected override void OnBuffedAttackMade(Bullet attack)
    {
        base.OnBuffedAttackMade(attack);

        Direction attack_travel_direction = attack.TravelDirection;

        System.Collections.Generic.List<Direction> all_directions = InputManager.GetAllDirections();

        // With four directions and the original one skipped, each buffed attack adds three extra
        // attacks.
        for (int i = 0; i < all_directions.Count; i++)
        {
            Direction check_direction = all_directions[i];

            if (attack_travel_direction == check_direction)
            {
                continue;
            }

            // The extra attacks are fired with from_ability true.
            playerUnit.ExecuteAttack(check_direction, from_talent: false, from_ability: true, knockback_disabled: false);
        }
    }
}
