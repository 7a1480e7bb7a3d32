/*
 * Spree talent that grants 10% of the player's current gold, rounded up, on each proc. When a run
 * manager exists, the description and suffix show the live amount.
 */
using UnityEngine;

[TalentID("spending_spree_talent")]
public class SpendingSpreeTalent : SpreeTalent
{
    const float GOLD_TO_GAIN = 0.1f;
   
    public override string ReferenceName { get { return "Spending Spree"; } }

    public override string Description
    {
        get
        {
            string description = "Whenever you enter a shop, you gain " + (100.0f * GOLD_TO_GAIN).ToString() + "% of your current Gold";
            if (runManager != null)
            {
                description += " (Currently: " + goldToAdd.ToString() + ")";
            }
            return description;
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    /// <summary>
    /// For example, 25 gold × 0.1 = 2.5, rounded up to 3. Any positive gold yields at least 1, and
    /// zero gold yields 0.
    /// </summary>
    int goldToAdd { get { return Mathf.CeilToInt(runManager.PlayerInstance.Resource.CurrentValue * GOLD_TO_GAIN); } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * GOLD_TO_GAIN);
    }

    /// <summary>
    /// The suffix is active only with a run manager, because goldToAdd reads the player's resource.
    /// </summary>
    protected override bool SuffixActive()
    {
        return runManager != null;
    }

    protected override string GetSuffix()
    {
        return string.Format(base.GetSuffix(), goldToAdd);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The amount is computed at proc time from the gold held at that moment.
        runManager.PlayerInstance.Resource.ChangeCurrentResource(goldToAdd);
    }
}
