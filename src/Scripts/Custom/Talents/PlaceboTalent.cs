/*
 * Raises the shared chance to skip spending a potion charge, and reports each skipped charge as a
 * proc of this talent.
 */
using UnityEngine;

public class PlaceboTalent : Talent
{
    private const float CHARGE_SKIP_CHANCE = 0.1f;

    public override string ReferenceName	=> "Placebo";

    public override string Description		=> $"You have a {CHARGE_SKIP_CHANCE * 100f}% to not consume a use of your Potion Abilities when using them";

    public override TalentRarity Rarity		=> TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), CHARGE_SKIP_CHANCE * 100f);
    }

    public override void Equip()
    {
        // Adds to any existing chance, so a sheet value of 0.05 becomes 0.15.
        runManager.CharacterSheet.SkipChargeSpendChance += CHARGE_SKIP_CHANCE;

        // The event is not filtered, so any skipped charge counts as a proc of this talent.
        combatManager.OnChargeUseSkipped.AddListener(ProcTalent);
    }
}
