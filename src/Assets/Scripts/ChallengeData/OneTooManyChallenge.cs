/*
 * Makes every shop item tier free and adds Bottoms Up for the Bandit, but removes 25 maximum
 * health each time a night starts. Shop rerolls are disabled, and the Insider Trading and Roll
 * With It talents are taken out of their pools. ApplyLoadoutSettings sets the costs and removals,
 * and ApplyRunSettings hooks the nightly health loss.
 */
using System.Collections.Generic;

public class OneTooManyChallenge : ChallengeData
{
    private const int MAXIMUM_HEALTH_TO_LOSE_EACH_NIGHT = 25;

    public override string ClassReference => "BanditClass";
    public override string IconReference => "BottomsUp";
    public override string SkinReference => (typeof(PirateSkin)).ToString();

    public override int MasteryCompletionRequirement => 15;
    protected override List<string> GetNegativeLines()
    {
        List<string> temp = base.GetNegativeLines();
        temp[1] = string.Format(temp[1], MAXIMUM_HEALTH_TO_LOSE_EACH_NIGHT);
        return temp;
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new BottomsUpAbility());
            return temp_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // No item costs
        CharacterSheet character = runManager.CharacterSheet;
        // All five base cost fields are zeroed, one for each shop tier including legendary.
        character.BaseShopCommonCost = 0;
        character.BaseShopRareCost = 0;
        character.BaseShopEpicCost = 0;
        character.BaseShopAbilityCost = 0;
        character.BaseLegendaryCost = 0;

        // Would allow infinite exploit
        character.ShopRerollDisabled = true;

        // Remove other nullified talents
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(InsiderTradingTalent));
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(RollWithItTalent));
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        switch(level_phase)
        {
            case LevelPhase.NightInProgress:
            {
                // At 5 max health or below, the night starts with no loss. Above that, the full 25
                // is removed, e.g. 100 drops to 75 on the first night.
                if (runManager.CharacterSheet.MaxHealthPoints <= 5) // Would constantly reset over and over
                {
                    // Return and break have the same effect here, since nothing follows the
                    // switch.
                    return;
                }

                runManager.RemoveMaxHealth(MAXIMUM_HEALTH_TO_LOSE_EACH_NIGHT);
                // Runs after RemoveMaxHealth so that it works from the reduced maximum.
                runManager.ApplyPlayerDamageTaken(true);

                break;
            }
        }
    }
}
