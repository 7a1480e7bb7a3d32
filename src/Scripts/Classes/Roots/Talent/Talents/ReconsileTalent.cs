/*
 * On every Ability use, creates a group of Soulflames in a random direction. The group size is one
 * plus the character sheet's bonus Soulflames. The descriptions switch between singular and plural
 * wording based on that same count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReconsileTalent : OnAbilityUseTalent
{
    private const int BASE_SOULFLAMES_TO_ADD = 1;

    public override string ReferenceName
    {
        get
        {
            return "Reconcile";
        }
    }

    public override string Description
    {
        get
        {
            string str = "Whenever you use an Ability you create ";
            if (this.soulflamesToAdd == 1)
                str = str + "a " + this.GameplayElementsToDisplay()[0].Name;
            else
                str = str + this.soulflamesToAdd.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName;
            return str;
        }
    }

    protected override string GetLocalizedDescription()
    {
        // Plural wording uses a separate localization key with the count as its first argument;
        // for example, one bonus Soulflame makes 2 and selects this key.
        if (this.soulflamesToAdd > 1)
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Reconcile-DescriptionPlural"), this.soulflamesToAdd, this.GameplayElementsToDisplay()[0].PluralName);
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name);
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementList = new List<GameplayElement>();
        gameplayElementList.Add(new SoulflameGameplayElement());
        return gameplayElementList;
    }

    /// <summary>
    /// runManager is null when no run is active, so text built then shows only the base of 1;
    /// during a run, 2 bonus Soulflames give 3.
    /// </summary>
    private int soulflamesToAdd
    {
        get
        {
            int count = BASE_SOULFLAMES_TO_ADD;
            if (this.runManager == null)
                return count;
            return count + this.runManager.CharacterSheet.BonusSoulflames;
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        NinjaClass.CreateSoulflameGroup(this.soulflamesToAdd, InputManager.GetRandomDirection(), false);
    }
}
