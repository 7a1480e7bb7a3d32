/// <summary>
/// Rare talent that adds 0.02 to the character sheet's base experience bonus ratio for each struck
/// attack tagged "Rune". The bonus lasts until the night ends. Strikes are ignored once the tracked
/// experienceBonusAdded reaches 0.2, which takes about ten procs. Every proc adds the same amount
/// to both the ratio and the tracker. OnNightComplete subtracts the tracked total and zeroes it, so
/// other contributions to the ratio are left intact.
/// </summary>
public class CuriosityTalent : Talent
{
    private const float BONUS_EXPERIENCE_TO_GAIN = 0.02f;
    private const float BONUS_EXPERIENCE_CAP = 0.2f;
    private float experienceBonusAdded = 0;

    public override string ReferenceName => "Curiosity";
    public override string Description => "Whenever you detonate a Rune you gain " + (BONUS_EXPERIENCE_TO_GAIN * 100f) + "% Additional Experience until the end of the Night (up to " + (BONUS_EXPERIENCE_CAP * 100f) + "%)";
    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), BONUS_EXPERIENCE_TO_GAIN * 100f, BONUS_EXPERIENCE_CAP * 100f);

    public override void Equip()
    {
        combatManager.OnAttackStruck.AddListener(OnAttackStruck);

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnAttackStruck(Attack attack, Attack striker)
    {
        if (!attack.Tags.Contains("Rune"))
        {
            return;
        }

        if (experienceBonusAdded >= BONUS_EXPERIENCE_CAP)
        {
            return;
        }

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        runManager.CharacterSheet.BaseExperienceBonusRatio += BONUS_EXPERIENCE_TO_GAIN;
        experienceBonusAdded += BONUS_EXPERIENCE_TO_GAIN;
    }

    private void OnNightComplete()
    {
        runManager.CharacterSheet.BaseExperienceBonusRatio -= experienceBonusAdded;
        experienceBonusAdded = 0;
    }
}
