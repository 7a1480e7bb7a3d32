/*
 * Turns the A upgrade of the player's starting ability into an Epic talent. Its reference name,
 * descriptions, ID and displayed status effects are all read from the resolved Ability's UpgradeA
 * members, and equipping it only sets or clears HasAbilityUpgradeA on the character sheet.
 * targetAbility resolves the ability lazily, either from AbilityOverride or from the class's first
 * trait block, and caches it after the first successful lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityUpgradeATalent : Talent
{
    /// <summary>
    /// When set, this takes precedence over the class lookup and is never cached, so it can be
    /// changed at any time.
    /// </summary>
    public Ability AbilityOverride = null;
    private Ability targetAbilityBackingField;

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
            return targetAbility.UpgradeAReferenceName;
        }
    }

    public override string Description
    {
        get
        {
            return targetAbility.UpgradeADescription;
        }
    }

    public override string DisplayName
    {
        get
        {
            return targetAbility.UpgradeAName;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return targetAbility.UpgradeADescription;
    }

    public override string TalentID
    {
        get
        {
            // Spaces are stripped, so an upgrade reference name of "Arcane Burst" gives the ID
            // "ArcaneBurst".
            return targetAbility.UpgradeAReferenceName.Replace( " ", "" );
        }
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        return targetAbility.UpgradeAStatusEffectsToDisplay();
    }

    private Ability targetAbility
    {
        get
        {
            if ( AbilityOverride != null )
            {
                return AbilityOverride;
            }
            if ( targetAbilityBackingField == null )
            {
                // Outside a run, runManager is null and the class saved as last selected is used;
                // inside a run, the run's own class replaces it.
                PlayerClass playerClass = SaveManager.GetPreviouslySelectedClass();
                if ( runManager != null )
                {
                    // if this isn't the title screen
                    playerClass = runManager.CharacterClass;
                }

                // Reads the choice chosen by the class's first trait index from the first trait
                // block; the cast yields null if that talent is not an AbilityGainTalent.
                AbilityGainTalent abilityTalent = playerClass.ClassTraitBlocks[0].GetChoiceTalents[playerClass.ClassData.TraitBlockIndices[0]] as AbilityGainTalent;

                if ( abilityTalent == null )
                {
                    Debug.LogError( "Trying to get upgrades for a talent that doesn't give an ability." );
                    // Nothing is cached on this path, so the lookup and the error repeat on every
                    // read.
                    return null;
                }

                targetAbilityBackingField = abilityTalent.AbilityToGain;
            }

            return targetAbilityBackingField;
        }
    }

    public override void Equip()
    {
        runManager.CharacterSheet.HasAbilityUpgradeA = true;
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.HasAbilityUpgradeA = false;
    }
}
