/// <summary>
/// Epic talent that, on equip, sets the character sheet's HasAce flag and subscribes ProcTalent to
/// the combat manager's OnAceWeaponThrown event. The description shows the 0.25 chance as 25, both
/// in the English text and as the localised format argument.
/// </summary>
public class AceTalent : Talent
{
    public const float ADDITIONAL_THROW_CHANCE = 0.25f;

    public override string ReferenceName => "Ace";
    public override string Description => "Your Throwing Weapons Talents have a " + (ADDITIONAL_THROW_CHANCE * 100f) + "% chance to throw an additional Weapon in the direction you are facing when they Activate";
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ADDITIONAL_THROW_CHANCE * 100f);
    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        runManager.CharacterSheet.HasAce = true;
        combatManager.OnAceWeaponThrown.AddListener(ProcTalent);
    }
}
