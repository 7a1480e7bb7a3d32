/*
 * Raises the experience bonus ratio each time any spree talent procs, and removes the whole gain
 * when the night completes. It listens to the talent manager's proc event for all talents and
 * keeps only SpreeTalent subclasses. The sum is kept in experienceBonusAdded so OnNightComplete
 * can subtract exactly that amount and reset it.
 */
using UnityEngine;

public class MarketResearchTalent : Talent
{
    #region Private Constants

    private const float EXPERIENCE_BONUS_TO_ADD = .01f;

    #endregion

    #region Private Fields

    private float experienceBonusAdded;
    
    #endregion

    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Market Research";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever a Spree Talent Activates you gain " + EXPERIENCE_BONUS_TO_ADD * 100f + "% additional Experience until the end of the next Night";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EXPERIENCE_BONUS_TO_ADD * 100f);
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        talentManager.OnTalentProcced.AddListener(OnTalentProcced);

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    #endregion

    #region Private Methods

    private void OnTalentProcced(Talent talent)
    {
        if (talent is not SpreeTalent)
            return;

        // Each spree proc adds 0.01, so four procs add 0.04, and all of it is removed together at
        // night end.
        runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_BONUS_TO_ADD;
        experienceBonusAdded += EXPERIENCE_BONUS_TO_ADD;
    }

    private void OnNightComplete()
    {
        runManager.CharacterSheet.BaseExperienceBonusRatio -= experienceBonusAdded;
        experienceBonusAdded = 0f;
    }

    #endregion
}
