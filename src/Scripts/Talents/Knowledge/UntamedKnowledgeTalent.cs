/*
 * On level up, rolls a 50% chance to activate a random ability from the character sheet, at most
 * once every half second.
 */
using UnityEngine;

public class UntamedKnowledgeTalent : OnLevelUpTalent
{
    private const float PROC_PROBABILITY = 0.5f;

    private const float INTERNAL_COOLDOWN = 0.5f;

    /// <summary>
    /// Static, so the half-second cooldown is shared by every instance of this talent; starting at
    /// -1 lets the first roll through.
    /// </summary>
    private static float lastProcTime = -1f;

    // Properties
    public override string ReferenceName => "Untamed Knowledge";

    public override string Description
    {
        get
        {
            var procChancePercent = 50f;
            return $"On Level Up you have a {procChancePercent}% chance to fire a random ability with no MP cost\n\n(Can Activate a maximum of once every {0.5f} seconds)";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Epic;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 0.5f * 100f, 0.5f);

    public override void ProcTalent()
    {
        if (UnityEngine.Time.time - lastProcTime < (INTERNAL_COOLDOWN))
        {
            return;
        }
        if (UnityEngine.Random.value > PROC_PROBABILITY)
        {
            return;
        }
        // Checked before lastProcTime is stamped, so an empty ability list neither starts the
        // cooldown nor counts as a proc.
        if (this.runManager.CharacterSheet.AbilityList.Count == 0)
        {
            return;
        }
        lastProcTime = UnityEngine.Time.time;
        base.ProcTalent();
        this.runManager.CharacterSheet.AbilityList[Random.Range(0, this.runManager.CharacterSheet.AbilityList.Count)].Activate(true, false, false);
    }
}
