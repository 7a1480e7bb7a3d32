/// <summary>
/// On each level up, adds 0.03 to the base experience bonus ratio and tracks the sum, which is
/// subtracted and cleared when the night completes.
/// </summary>
public class KnowingKnowledgeTalent : OnLevelUpTalent
{
    private const float EXPERIENCE_INCREASE = 0.03f;

    private float experienceAdded;

    // Properties
    public override string ReferenceName => "Knowing Knowledge";

    public override string Description => $"On Level Up you gain {3f}% Bonus Experience until the end of the night";

    public override TalentRarity Rarity => TalentRarity.Epic;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 0.03f * 100f);

    public override void Equip()
    {
        base.Equip();
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void Unequip()
    {
        base.Unequip();
        this.levelManager.OnNightComplete.RemoveListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Adds rather than compounds, so four level ups in one night add 0.12.
        this.runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_INCREASE;
        this.experienceAdded += EXPERIENCE_INCREASE;
    }

    private void OnDayComplete()
    {
        // Removes only what this talent added; without clearing the tracker, the next night would
        // subtract it a second time.
        this.runManager.CharacterSheet.BaseExperienceBonusRatio -= this.experienceAdded;
        this.experienceAdded = 0f;
    }
}
