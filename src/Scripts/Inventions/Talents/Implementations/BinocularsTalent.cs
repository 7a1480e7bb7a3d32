/*
 * Rare talent that raises the character's BaseRange by 0.05 for each enemy killed with a critical
 * strike and removes all of it when the night completes. rangeGranted tracks the running total so
 * the removal matches exactly what was added.
 */
using UnityEngine;

public class BinocularsTalent : Talent
{
    private const float RANGE_TO_GRANT = 0.05f;
    private float rangeGranted = 0f;

    public override string ReferenceName
    {
        get
        {
            return "Binoculars";
        }
    }
    public override string Description
    {
        get
        {
            return "Every time you kill an enemy with a Critical Strike you gain " + RANGE_TO_GRANT + " Range until the end of the Night";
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
        return string.Format(base.GetLocalizedDescription(), RANGE_TO_GRANT);
    }

    public override void Equip()
    {
        levelManager.OnEnemyCritKilled.AddListener(OnEnemyCritKilled);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void Unequip()
    {
        levelManager.OnEnemyCritKilled.RemoveListener(OnEnemyCritKilled);
    }

    private void OnEnemyCritKilled(Unit enemy)
    {
        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Example: three crit kills add 0.15, and OnNightComplete subtracts that 0.15 and resets
        // the total to zero.
        rangeGranted += RANGE_TO_GRANT;
        runManager.CharacterSheet.BaseRange += RANGE_TO_GRANT;
    }

    private void OnNightComplete()
    {
        runManager.CharacterSheet.BaseRange -= rangeGranted;
        rangeGranted = 0f;
    }
}
