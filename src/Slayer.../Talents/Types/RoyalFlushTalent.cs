/// <summary>
/// Sets bonus experience to 0.08 per learned ability, recomputed on Equip and each time an ability
/// is gained. RefreshBonusExperience first subtracts its previous contribution, then adds count x
/// 0.08 and remembers that value. Repeated refreshes therefore replace the bonus instead of
/// stacking it: three abilities give 0.24, and a fourth changes it to 0.32.
/// </summary>
public class RoyalFlushTalent : Talent
{
    private const float BONUS_EXPERIENCE_RATIO = 0.08f;

    private float currentExperienceRatio;

    public override string ReferenceName => "Royal Flush";
    public override string Description => $"Gain {8}% Bonus Experience for each Ability learnt";
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 8f);
    }

    public override void Equip()
    {
        RefreshBonusExperience();
        runManager.OnAbilityGained.AddListener(OnAbilityGained);
    }

    private void OnAbilityGained(Ability ability)
    {
        RefreshBonusExperience();
    }

    private void RefreshBonusExperience()
    {
        runManager.CharacterSheet.BaseExperienceBonusRatio -= currentExperienceRatio;
        float increase = runManager.CharacterSheet.AbilityList.Count * BONUS_EXPERIENCE_RATIO;
        runManager.CharacterSheet.BaseExperienceBonusRatio += increase;
        currentExperienceRatio = increase;
    }
}
