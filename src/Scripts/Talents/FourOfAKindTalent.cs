/*
 * Grants a random ability on equip if the run still allows another, and doubles ability damage
 * once four or more abilities are learnt. Equip runs the base setup, optionally learns an ability,
 * then checks the count. After that, every OnAbilityGained call repeats the same check. The
 * bonusApplied flag means the multiplier is raised at most once per talent instance.
 */
using UnityEngine;

public class FourOfAKindTalent : OnAbilityGainedTalent
{
    #region Private Constants

    private const int ABILITY_REQUIREMENT = 4;

    #endregion

    #region Private Fields

    private bool bonusApplied;

    #endregion

    #region Display Fields

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Four of a Kind";
        }
    }

    public override string Description
    {
        get
        {
            string toReturn = "";

            // runManager is checked for null because the text may be built when no run is active;
            // the ability line only shows while more abilities can be gained, matching
            // PrefixActive.
            if (runManager != null && runManager.CanGainMoreAbilities)
            {
                toReturn += "Learn a random Ability. ";
            }

            toReturn += "If you've learnt " + ABILITY_REQUIREMENT + " Abilities your Abilities deal double damage";
            return toReturn;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ABILITY_REQUIREMENT);
    }

    protected override bool PrefixActive()
    {
        return runManager != null && runManager.CanGainMoreAbilities;
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        base.Equip();

        if(runManager.CanGainMoreAbilities)
        {
            LearnRandomAbility();
        }

        // Runs after learning so the newly added ability already counts toward the requirement.
        RefreshApplication();
    }

    #endregion

    #region Private Methods

    private void LearnRandomAbility()
    {
        // The random ability type is built through its parameterless constructor and added with
        // this talent passed as the source.
        Ability abilityToLearn = ((Ability)System.Activator.CreateInstance(runManager.CharacterClass.GetRandomAbilityType()));

        runManager.AddAbility(abilityToLearn, this);
    }

    protected override void OnAbilityGained(Ability ability)
    {
        RefreshApplication();
    }

    private void RefreshApplication()
    {
        if (bonusApplied)
            return;

        if (runManager.CharacterSheet.AbilityList.Count >= ABILITY_REQUIREMENT)
        {
            // Adding 1 gives double damage from a base multiplier of 1, for example 1 becomes 2.
            runManager.CharacterSheet.AbilityPowerMultiplier += 1f;
            bonusApplied = true;

            ProcTalent();
        }
    }

    #endregion
}
