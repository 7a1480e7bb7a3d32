/// <summary>
/// Rare lifesteal talent worth 0.04 plus the sheet's SuperLifestealUpBonusLifesteal when a run
/// manager exists; e.g. a 0.01 bonus gives 0.05, shown as 5%.
/// </summary>
public class SuperLifestealUpTalent : LifestealUpTalent
{
    protected override string LocalisationReference { get { return "LifestealUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float LifestealChanceIncrease
    {
        get {
            var lifestealChance = 0.04f;
            if (runManager != null)
            {
                lifestealChance += runManager.CharacterSheet.SuperLifestealUpBonusLifesteal;
            }
            return lifestealChance;
        }
    }
}
