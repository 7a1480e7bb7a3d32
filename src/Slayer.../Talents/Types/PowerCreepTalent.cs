/*
 * Raises Ability Power by 0.05 on each critical hit and removes the whole gain when a night
 * completes. A running total of what was added is kept, so OnNightComplete can subtract exactly
 * that amount from AbilityPowerMultiplier and then reset the total to zero. Equip wires both
 * handlers to the combat and level events.
 */
using UnityEngine;

public class PowerCreepTalent : Talent
{
    private const int DAMAGE_REQUIREMENT = 10;
    private const float BONUS_ABILITY_POWER = 0.05f;
    private const float MAXIMIMUM_ABILITY_POWER = 2.5f;

    private float abilityPowerAdded;

    public override string ReferenceName => "Power Creep";
    public override string Description => $"Whenever you Critically Strike you gain {5}% Ability Power until the end of the Night (up to {MAXIMIMUM_ABILITY_POWER * 100f}%)";
    public override string Enhancement => string.Format(base.Enhancement, DAMAGE_REQUIREMENT);
    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 5f, MAXIMIMUM_ABILITY_POWER * 100f);
    }

    public override void Equip()
    {
        combatManager.OnAttackHit.AddListener(OnAttackHit);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnAttackHit(Attack attack)
    {
        if (!attack.MostRecentCrit) return;
        // The cap is checked before adding, so the gains stop once the running total reaches 2.5.
        if (abilityPowerAdded >= MAXIMIMUM_ABILITY_POWER) return;
        abilityPowerAdded += BONUS_ABILITY_POWER;
        runManager.CharacterSheet.AbilityPowerMultiplier += BONUS_ABILITY_POWER;
    }

    private void OnNightComplete()
    {
        runManager.CharacterSheet.AbilityPowerMultiplier -= abilityPowerAdded;
        abilityPowerAdded = 0f;
    }
}
