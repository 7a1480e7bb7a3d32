/*
 * Rare quest talent that adds 0.2 Range per completed quest. It tracks the total it has added so
 * the whole amount can be taken back when the night completes. Equip must run so the
 * night-complete listener is registered.
 */
using UnityEngine;

public class TruthSeekerTalent : QuestCompletionTalent
{
    private const float RANGE_TO_GAIN = 0.2f;
    private float rangeGained;

    public override string ReferenceName
    {
        get
        {
            return "Truth Seeker";
        }
    }

    public override string Description
    {
        get
        {
            // RANGE_TO_GAIN is shown as a raw value, not a percentage.
            return "Whenever you complete a Quest your Range is increased by " + RANGE_TO_GAIN.ToString()
                + " until the end of the Night";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        string output = string.Format(base.GetLocalizedDescription(), RANGE_TO_GAIN);
        return output;
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.CharacterSheet.BaseRange += RANGE_TO_GAIN;
        // Keeps a running total so the removal matches exactly what was added.
        rangeGained += RANGE_TO_GAIN;
    }

    private void OnNightComplete()
    {
        // Example: two quests add 0.4, and this subtracts 0.4 and resets the total to zero.
        runManager.CharacterSheet.BaseRange -= rangeGained;
        rangeGained = 0;
    }
}
