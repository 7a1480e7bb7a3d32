/*
 * Gives ability attacks extra bonus damage each time they hit an enemy, by hooking the combat
 * manager's hit event when equipped.
 */
using UnityEngine;

public class HighTideTalent : Talent
{
    private const int DAMAGE_INCREASE_ON_HIT = 2;

    public override string ReferenceName	=> "High Tide";

    public override string Description		=> $"Your Abilities deal an additional {DAMAGE_INCREASE_ON_HIT} Damage for every enemy they pass through";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), DAMAGE_INCREASE_ON_HIT);
    }

    public override TalentRarity Rarity			=> TalentRarity.Rare;

    public override void Equip()
    {
        combatManager.OnAttackHit.AddListener(OnAttackHit);
    }

    private void OnAttackHit(Attack attack)
    {
        // Non-ability attacks are ignored, including sigil explosions, which are fired with
        // IsAbility false.
        if (!attack.IsAbility)
            return;

        // The adjustment runs once per hit rather than once per attack, so an ability passing
        // through three enemies receives it three times.
        attack.AdjustBonusDamage(DAMAGE_INCREASE_ON_HIT);
    }
}
