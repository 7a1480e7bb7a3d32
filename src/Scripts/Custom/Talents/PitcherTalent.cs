/*
 * Shortens the interval between throwing weapon throws on the character sheet by 10% when
 * equipped.
 */
using UnityEngine;

public class PitcherTalent : Talent
{
    private const float THROWING_WEAPON_FREQUENCY_INCREASE = 0.1f;

    public override string ReferenceName	=> "Pitcher";

    public override string Description		=> $"Your Throwing Weapon Talents activate {100f * THROWING_WEAPON_FREQUENCY_INCREASE}% more frequently";

    public override TalentRarity Rarity		=> TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * THROWING_WEAPON_FREQUENCY_INCREASE);
    }

    public override void Equip()
    {
        // The interval is multiplied, not reduced by a fixed amount, so 2 seconds becomes 1.8
        // seconds, and each further equip scales it again.
        runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows *= (1f - THROWING_WEAPON_FREQUENCY_INCREASE);
    }
}
