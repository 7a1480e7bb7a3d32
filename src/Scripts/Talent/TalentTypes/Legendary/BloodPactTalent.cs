/*
 * Adds 20 attack damage while equipped. One second after each night starts, it removes 5 max
 * health if max health is at least 10, so it never drops below 5. The night listener starts a
 * TimedEvent through qn, and when that event ends it calls the one-argument ProcTalent overload,
 * which forwards to the main ProcTalent.
 */
using UnityEngine;


public class BloodPactTalent : Talent
{
    public const int DAMAGE_INCREASE = 20;
    public const int MAX_HP_LOSS_PER_DAY = 5;
    public const int MIMUMUM_MAX_HP = 5;

    public override string ReferenceName => "Blood Pact";
    public override string Description => "Increases Attack Damage by " + DAMAGE_INCREASE.ToString() + " but lose " + MAX_HP_LOSS_PER_DAY.ToString() + " Max HP at the start of every day (down to a mimimum of " + MIMUMUM_MAX_HP.ToString() + ")";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), DAMAGE_INCREASE, MAX_HP_LOSS_PER_DAY, MAX_HP_LOSS_PER_DAY);
    }

    public override void Equip()
    {
        runManager.CharacterSheet.AddAttackDamage(DAMAGE_INCREASE);
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.AddAttackDamage(-DAMAGE_INCREASE);
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }

    void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase == LevelPhase.NightInProgress)
        {
            float realTimeToWait = 1f;
            // The timed event ends after 1 second, and its end triggers the max health loss.
            TimedEvent timedEvent = qn.AddTimedEvent(realTimeToWait);
            timedEvent.OnTimedEventEnded.AddListener(ProcTalent);
        }
    }

    void ProcTalent(TimedEvent timed_event)
    {
        ProcTalent();
    }
    public override void ProcTalent()
    {
        base.ProcTalent();

        // Requires at least 10 max HP: 12 drops to 7, while 9 is left unchanged.
        if (runManager.CharacterSheet.MaxHealthPoints >= MIMUMUM_MAX_HP + MAX_HP_LOSS_PER_DAY)
        {
            runManager.RemoveMaxHealth(MAX_HP_LOSS_PER_DAY);

            runManager.ApplyPlayerDamageTaken(true);
        }
    }
}
