/*
 * Gives every ability an extra charge and a flat cooldown cut, once at equip time. Both changes go
 * to character sheet totals and add to any other sources. ResetCharges is then called on each
 * ability already learnt, after the totals have changed.
 */
using UnityEngine;

public class VortechGeneratorTalent : Talent
{
    #region Private Constants

    private const int ABILITY_COOLDOWN_REDUCTION = 5;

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
            return "Vortech Generator";
        }
    }

    public override string Description
    {
        get
        {
            return "All abilities gain an additional Maximum Charge and their cooldowns are reduced by " + ABILITY_COOLDOWN_REDUCTION.ToString() + " seconds";
        }
    }

    #endregion

    #region Public Methods

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ABILITY_COOLDOWN_REDUCTION);
    }

    public override void Equip()
    {
        runManager.CharacterSheet.BonusAbilityCharges++;

        // A flat reduction in seconds added to any existing value: 5 on top of 2 gives 7.
        runManager.CharacterSheet.FlatCooldownReduction += ABILITY_COOLDOWN_REDUCTION;

        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            runManager.CharacterSheet.Abilities[i].ResetCharges();
        }
    }

    public override void Unequip()
    {

    }

    #endregion
}
