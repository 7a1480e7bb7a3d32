/*
 * Builds a Bandit challenge in which talent points are never gained and the day is replaced by
 * repeated shop visits. When the day-end panel starts hiding, a new shop is generated, and leaving
 * the shop continues straight to the next day. Luck rises by 0.25 each time a night starts, and
 * rare, epic and ability offers in the shop become 50% more likely. ApplyRunSettings must run
 * before any shop exit or panel hide, because both handlers use the talent panel it caches.
 */
using System.Collections.Generic;

public class InvestorChallenge : ChallengeData
{
    private const float LUCK_INCREASE = 0.25f;
    /// <summary>
    /// Applied as an increase on the current value, so 0.5 means 1.5 times the original
    /// probability.
    /// </summary>
    private const float RARE_EPIC_ABILITY_TALENTS_IN_SHOP_PROBABILITY_MULTIPLIER = 0.5f;

    // Managers
    private TalentPanel talentPanel;

    public override string ClassReference => "BanditClass";
    protected override Talent GenerateChallengeRewardTalent()
    {
        return new DiamondRoundsTalent();
    }
    public override string IconReference => "InsiderTrading";
    public override int MasteryCompletionRequirement => 20;

    protected override List<string> GetPositiveLines()
    {
        List<string> temp = base.GetPositiveLines();
        temp[0] = string.Format(temp[0], LUCK_INCREASE * 100.0f);
        temp[2] = string.Format(temp[2], RARE_EPIC_ABILITY_TALENTS_IN_SHOP_PROBABILITY_MULTIPLIER * 100.0f);
        return temp;
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new CoinFlipAbility());
            return temp_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // Don't allow player to ever spend any talent points; the player can instead spend more gold
        runManager.CharacterSheet.CanGainTalentPoints = false;
        // Increase the chance of seeing Rare, Epic, and Ability talents in the shop to somewhat make up for not having talent points = more talents in shop
        runManager.CharacterSheet.ShopRareProbability += runManager.CharacterSheet.ShopRareProbability * RARE_EPIC_ABILITY_TALENTS_IN_SHOP_PROBABILITY_MULTIPLIER;
        // The same increase applies to epics, e.g. 0.1 becomes 0.1 + 0.05 = 0.15.
        runManager.CharacterSheet.ShopEpicProbability += runManager.CharacterSheet.ShopEpicProbability * RARE_EPIC_ABILITY_TALENTS_IN_SHOP_PROBABILITY_MULTIPLIER;
        runManager.CharacterSheet.ShopAbilityProbability += runManager.CharacterSheet.ShopAbilityProbability * RARE_EPIC_ABILITY_TALENTS_IN_SHOP_PROBABILITY_MULTIPLIER;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // Skip day, just go to shop again
        runManager.OnShopExit.AddListener(OnShopExit);

        talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        talentPanel.DayEndPanel.OnHiddenStarted.AddListener(OnDayEndPanelHidden);
        // Each day now loops back into this shop panel, so it is set to show quickly.
        talentPanel.TalentShopPanel.ShouldShowFast = true;

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        switch(level_phase)
        {
            case LevelPhase.NightInProgress:
            {
                // Luck accumulates with no cap here: after four nights it is 1.0 higher than at
                // the start.
                runManager.CharacterSheet.Luck += LUCK_INCREASE;
                break;
            }
        }
    }

    private void OnDayEndPanelHidden()
    {
        // Runs when the day-end panel starts hiding and sends the player into a freshly generated
        // shop.
        runManager.GenerateAndEnterShop();
    }

    private void OnShopExit()
    {
        // Leaving the shop moves on to the next day, which closes the loop with
        // OnDayEndPanelHidden.
        talentPanel.ContinueToNextDay();
    }
}
