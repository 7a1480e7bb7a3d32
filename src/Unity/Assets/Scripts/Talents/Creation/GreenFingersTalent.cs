/// <summary>
/// Epic talent that, on equip, raises the character sheet's forage ingredient count by one and does
/// nothing else.
/// </summary>
public class GreenFingersTalent : Talent
{
    public override string ReferenceName => "Green Fingers";
    public override string Description => "Forage now grants an additional ingredient";
    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        runManager.CharacterSheet.ForageIngredientCount++;
    }
}
