/// <summary>
/// Adds one point of bonus damage for ability helpers and one point of attack damage while
/// equipped, then takes both back on unequip.
/// </summary>
public class HelperDamageUpTalent : Talent
{
    public const int DAMAGE_INCREASE = 1;

    public override string ReferenceName => "Helper Damage Up";
    public override string Description => "Increases the damage dealt by all Helpers summoned by Abilities and Talents by " + DAMAGE_INCREASE.ToString();
    public override TalentRarity Rarity => TalentRarity.Common;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), DAMAGE_INCREASE);
    }

    public override void Equip()
    {
        // Unequip decrements the same two fields, so equip and unequip must stay paired one to
        // one.
        runManager.CharacterSheet.BonusDamageOnAbilityHelpers ++;
        runManager.CharacterSheet.AttackDamage++;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.BonusDamageOnAbilityHelpers --;
        runManager.CharacterSheet.AttackDamage--;
    }
}
