/// <summary>
/// Adds three shots to ShotsPerClip each time it is equipped, with no other effect.
/// </summary>
public class NapsackTalent : Talent
{
    private const int EXTRA_SHOTS = 3;
    public override string ReferenceName => "Napsack";
    public override string Description => "Your clip contains " + NapsackTalent.EXTRA_SHOTS.ToString() + " additional Shurikens";

    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), NapsackTalent.EXTRA_SHOTS);

    public override void Equip()
    {
        this.runManager.CharacterSheet.ShotsPerClip += NapsackTalent.EXTRA_SHOTS;
    }
}
