/*
 * Grants a full level's worth of experience on a random chance that is rolled once when the timed
 * event set up in Equip ends. InitialiseForGameState picks a base chance in 5% steps between 25%
 * and 75%. ProcChance adds the character sheet's Exam Question bonus to that base and clamps the
 * sum to 0..1. TryProcTalent rolls against it before calling ProcTalent.
 */
using UnityEngine;

public class ExamQuestionTalent : Talent
{
    private float baseProcChance = 0f;

    private const float MINIMUM_PROC_CHANCE = 0.25f;
    private const float MAXIMUM_PROC_CHANCE = 0.75f;
    private const float PROC_INTERVAL = 0.05f;

    public override string ReferenceName => "Exam Question";
    public override string Description => "You have a " + Mathf.RoundToInt(100f * ProcChance) + "% Chance to Level Up";
    public override TalentRarity Rarity => TalentRarity.Common;

    public float ProcChance
    {
        get
        {
            // The bonus is read live from the character sheet, so a Study Group learnt later still
            // raises it. The clamp keeps, say, 0.7 + 0.4 at 1.
            return Mathf.Clamp01(baseProcChance + runManager.CharacterSheet.ExamQuestionProcChanceIncrease);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(100f * ProcChance));
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        // Example: a roll of 0.53 gives 0.53 / 0.05 = 10.6, floored to 10 steps, so the base
        // chance is 0.5.
        int steps = Mathf.FloorToInt(Random.Range(MINIMUM_PROC_CHANCE, MAXIMUM_PROC_CHANCE) / PROC_INTERVAL);
        baseProcChance = steps * PROC_INTERVAL;
    }

    public override void Equip()
    {
        TimedEvent timed_event = qn.AddTimedEvent(MINIMUM_PROC_CHANCE);
        timed_event.OnTimedEventEnded.AddListener(TryProcTalent);
    }

    private void TryProcTalent(TimedEvent timed_event)
    {
        // Random.value never exceeds 1, so a ProcChance of 1 always levels up.
        if (Random.value > ProcChance)
        {
            return;
        }

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
    }
}
