/// <summary>
/// Each quest completion adds 0.05 to CriticalStrikeChance and records it in critChanceGained. The
/// QuestCompletionTalent base procs on every quest, because procChance is not overridden here. When
/// the night completes, the recorded total is subtracted and reset, so only the bonus gained that
/// night is removed.
/// </summary>
public class MissionCriticalTalent : QuestCompletionTalent
{
    private const float CRIT_CHANCE_TO_GAIN = 0.05f;
    /// <summary>
    /// Running total of chance added since the last night ended. Subtracting it removes exactly
    /// what this talent added, even after several quests.
    /// </summary>
    private float critChanceGained;

    public override string ReferenceName => "Mission Critical";

    /// <summary>
    /// The displayed 5 is a literal. It is not derived from CRIT_CHANCE_TO_GAIN, so changing that
    /// constant does not update the text.
    /// </summary>
    public override string Description => "Whenever you complete a Quest your Critical Strike Chance is increased by " + 5f.ToString() + "% until the end of the Night";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 5f);

    public override void Equip()
    {
        base.Equip();

        this.levelManager.OnNightComplete.AddListener(this.OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        this.runManager.CharacterSheet.CriticalStrikeChance += CRIT_CHANCE_TO_GAIN;
        this.critChanceGained += CRIT_CHANCE_TO_GAIN;
    }
    private void OnNightComplete()
    {
        // Two quests in one night add 0.1. That 0.1 is taken off here and the total goes back to 0
        // for the next night.
        this.runManager.CharacterSheet.CriticalStrikeChance -= this.critChanceGained;
        this.critChanceGained = 0f;
    }
}
