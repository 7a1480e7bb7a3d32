/*
 * Adds Ability Power equal to the current Critical Strike Chance, capped at 1. The bonus is
 * recalculated on equip and again on every OnCriticalStrikeChanceUpdated event. Equip also adds
 * AbilityPower to the class's primary stats when it is not already there.
 */
using UnityEngine;

public class ResonanceTalent : Talent
{
    /// <summary>
    /// The amount this talent currently contributes to AbilityPowerMultiplier, kept so that the
    /// next refresh can take it back out.
    /// </summary>
    private float abilityPowerAdded;

    private const float MAX_ABILITY_POWER_TO_ADD = 1f;
    public override string ReferenceName => "Resonance";
    public override string Description => "Gain Ability Power equal to your Critical Strike chance " + StringUtility.FormatTextToCalculation("Maximum Ability Power: " + (100f * ResonanceTalent.MAX_ABILITY_POWER_TO_ADD).ToString() + "%", addZerosAtTheEnd: true);

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 100f * ResonanceTalent.MAX_ABILITY_POWER_TO_ADD);

    public override void Equip()
    {
        // Runs once straight away, so the bonus applies before any change to crit chance.
        this.RefreshEffect();

        this.runManager.CharacterSheet.OnCriticalStrikeChanceUpdated.AddListener(this.RefreshEffect);

        // The Contains check keeps AbilityPower from being added as a primary stat twice.
        if(this.runManager.CharacterClass.PrimaryStats.Contains(CombatStat.AbilityPower) == false)
        {
            this.runManager.CharacterClass.AddPrimaryStat(CombatStat.AbilityPower);
        }
    }

    /// <summary>
    /// The old contribution is removed before the new one is added, so refreshes replace the bonus
    /// instead of stacking it. With crit at 0.3 the bonus is 0.3. When crit rises to 0.45, 0.3 is
    /// removed and 0.45 is added. With crit at 1.2 the bonus is capped at 1.
    /// </summary>
    private void RefreshEffect()
    {
        this.runManager.CharacterSheet.AbilityPowerMultiplier -= this.abilityPowerAdded;

        this.abilityPowerAdded = Mathf.Min(ResonanceTalent.MAX_ABILITY_POWER_TO_ADD, this.runManager.CharacterSheet.CriticalStrikeChance);

        this.runManager.CharacterSheet.AbilityPowerMultiplier += this.abilityPowerAdded;
    }
}
