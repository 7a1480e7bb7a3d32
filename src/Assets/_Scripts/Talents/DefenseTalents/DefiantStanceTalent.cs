/*
 * Adds 0.30 to RawParryChance while current health is at or below a quarter of the maximum, and
 * takes it away once health rises above that. Equip checks the state at once, and again after
 * every heal or damage event. The hasProcced flag makes each change apply once, so the bonus is
 * never stacked or removed twice.
 */
using UnityEngine;

public class DefiantStanceTalent : Talent
{
    const float CURRENT_HEALTH_REQUIREMENT_RATIO = 0.25f;
    const float PARRY_CHANCE_INCREASE = 0.30f;
    bool hasProcced = false;

    public override string ReferenceName => "Defiant Stance";
    public override string Description => "While you have " + (100 * CURRENT_HEALTH_REQUIREMENT_RATIO) + "% or less HP your Parry Chance is increased by " + (100 * PARRY_CHANCE_INCREASE) + "%";
    public override TalentRarity Rarity => TalentRarity.Epic;
    /// <summary>
    /// The test is inclusive: a health ratio of exactly 0.25 counts.
    /// </summary>
    bool shouldBeProc => runManager.PlayerInstance.CurrentHealthRatio <= CURRENT_HEALTH_REQUIREMENT_RATIO;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 100 * CURRENT_HEALTH_REQUIREMENT_RATIO, 100 * PARRY_CHANCE_INCREASE);

    public override void Equip()
    {
        RefreshProcStatus();
        runManager.OnPlayerHealed.AddListener(RefreshProcStatus);
        runManager.OnPlayerDamageTaken.AddListener(RefreshProcStatus);
    }

    void RefreshProcStatus()
    {
        // At ratio 0.2 the bonus is added; a later heal to 0.5 takes the second branch and removes
        // it.
        if(hasProcced == false && shouldBeProc)
            ProcTalent();

        if (hasProcced && shouldBeProc == false)
            RemoveTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.CharacterSheet.RawParryChance += PARRY_CHANCE_INCREASE;
        hasProcced = true;
    }

    void RemoveTalent()
    {
        runManager.CharacterSheet.RawParryChance -= PARRY_CHANCE_INCREASE;
        hasProcced = false;
    }

    public override void Unequip()
    {
        runManager.OnPlayerHealed.RemoveListener(RefreshProcStatus);
        runManager.OnPlayerDamageTaken.RemoveListener(RefreshProcStatus);
        // Drops the bonus only if it is currently applied, which keeps RawParryChance balanced.
        if (hasProcced)
            RemoveTalent();
    }
}
