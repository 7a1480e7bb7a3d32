/// <summary>
/// Epic talent whose equip step only sets the character sheet's HasEbbAndFlow flag; it has no
/// listeners or proc of its own.
/// </summary>
public class EbbAndFlowTalent : Talent
{
    public override string ReferenceName => "Ebb and Flow";
    public override string Description => "Whenever you use a Wave Ability it fires an additional Wave in the opposite direction";
    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        runManager.CharacterSheet.HasEbbAndFlow = true;
    }
}
