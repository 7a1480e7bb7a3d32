/// <summary>
/// Every 20th lifesteal, lowers the character sheet's time between attacks by 5% of its current
/// value and adds that amount to a running total. When the level manager reports the Night
/// complete, the total is given back in full.
/// </summary>
public class SoulAbsorptionTalent : OnLifestealTalent
{
    public const float SUMMON_SPEED_INCREASE = 0.05f;

    private float summonTimeRemoved;

    public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
    public override string ReferenceName { get { return "Soul Absorption"; } }
    public override string Description
    {
        get
        {
            return "Lifestealing from " + RequirementForProc.ToString() + " enemies grants " + (SUMMON_SPEED_INCREASE * 100f).ToString() + "% Summon Speed until the end of the Night";
        }
    }

    public override int RequirementForProc { get { return 20; } }
    public override float ProcChance { get { return 1f; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), RequirementForProc, (SUMMON_SPEED_INCREASE * 100f));
    }

    public override void Equip()
    {
        base.Equip();

        // The listener name says day, but it is attached to the night-complete event.
        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    private void OnDayComplete()
    {
        runManager.CharacterSheet.TimeBetweenAttacks += summonTimeRemoved;
        summonTimeRemoved = 0f;
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The 5% is taken from the current value, so stacks shrink. At 2.0s the first proc removes
        // 0.1, and the next removes 1.9 × 0.05 = 0.095.
        float addedHaste = runManager.CharacterSheet.TimeBetweenAttacks * SUMMON_SPEED_INCREASE;
        runManager.CharacterSheet.TimeBetweenAttacks -= addedHaste;
        summonTimeRemoved += addedHaste;
    }
}
