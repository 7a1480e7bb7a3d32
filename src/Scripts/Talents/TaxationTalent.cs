/*
 * Charges gold at the start of every night, doubles the charge each time up to a cap, and kills
 * the player if they cannot pay. It listens to level phase changes and acts only on entering
 * NightInProgress. currentGoldCost is per-instance state that the description and enhancement text
 * both show.
 */
using UnityEngine;

public class TaxationTalent : Talent
{
    #region Constants

    public const int BASE_GOLD_COST = 1;
    public const int MAX_GOLD_COST = 100;

    #endregion

    #region Private Fields

    private int currentGoldCost = BASE_GOLD_COST;

    #endregion

    #region Display Fields
    public override string ReferenceName
    {
        get
        {
            return "Taxation";
        }
    }

    public override string Description
    {
        get
        {
            return "Pay " + currentGoldCost + " Gold at the start of the next Night, this doubles each Night (Maximum " + MAX_GOLD_COST + ")";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, currentGoldCost);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), currentGoldCost, MAX_GOLD_COST);
    }
    #endregion

    #region Public Methods

    public override void Equip()
    {
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }
    #endregion

    #region Private Methods

    private void OnLevelPhaseEntered(LevelPhase levelPhase)
    {
        if (levelPhase != LevelPhase.NightInProgress)
            return;

        // The check is strictly greater, so holding exactly the cost still pays it and leaves 0
        // gold.
        if(currentGoldCost > runManager.PlayerInstance.Resource.CurrentValue)
        {
            runManager.KillPlayer(true);
            return;
        }

        runManager.PlayerInstance.UseResource(currentGoldCost);
        // The cost runs 1, 2, 4, 8, 16, 32, 64 and then stays at 100, because doubling 64 to 128
        // is capped.
        currentGoldCost = Mathf.Min(MAX_GOLD_COST, 2 * currentGoldCost);
    }

    #endregion
}
