/// <summary>
/// Rare talent, gated by a class-level unlock, that waits for the next completed night. It then
/// grants as many random common talents as the class has allowed commons.
/// </summary>
[TalentID("blessing_talent")]
public class BlessingTalent : Talent
{
    public override string ReferenceName { get { return "Blessing"; } }
    public override string Description { get { return "At the end of the next Night you gain one of each Common Talent"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override bool RequiresClassLevelUnlock { get { return true; } }

    public override void Equip()
    {
        levelManager.OnNightComplete.AddListener(ProcTalent);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Unsubscribing inside the proc means the grant happens only once per equip.
        levelManager.OnNightComplete.RemoveListener(ProcTalent);

        runManager.CharacterClass.AddRandomCommonTalents(runManager.CharacterClass.GetAllAllowedCommonTalents().Count);
    }
}
