/*
 * Core talent that, when equipped, switches the run into potion crafting through the run manager
 * unless ManuallyActivatePotionCrafting is set, in which case ActivatePotionCrafting must be
 * called directly. Its description, localized description and cost read the run manager's
 * character sheet only when a run manager exists. A potion deck changes the wording, and the free
 * forage-and-alchemy flag makes the cost zero.
 */
using UnityEngine;

[Category("Core")]
public class AlchemyTalent : Talent
{
    public const float ALCHEMY_MINIMUM_HEIGHT = 500.0f;

    // this is here to allow us to craft potions the very first layer to test it
    public bool ManuallyActivatePotionCrafting = false;

    public override string ReferenceName
    {
        get
        {
            return "Alchemy";
        }
    }

    public override string Description
    {
        get
        {
            // With no run manager this falls back to the crafting wording, so the getter also
            // works outside a run.
            if (runManager != null)
            {
                if(runManager.CharacterSheet.IsUsingPotionDeck)
                {
                    return "Use your Herbs to discover Potions to add to your Deck";
                }                
            }

            return "Use your Herbs to Craft Potions";
        }

    }

    protected override string GetLocalizedDescription()
    {
        if (runManager != null)
        {
            if (runManager.CharacterSheet.IsUsingPotionDeck)
            {
                return Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Alchemy-DescriptionDeck");
            }
        }

        return base.GetLocalizedDescription();
    }

    public override int Cost
    {
        get
        {
            if (runManager != null)
            {
                return runManager.CharacterSheet.ForageAndAlchemyAreFree ? 0 : base.Cost;
            }

            return base.Cost;
        }
    }    

    public override TalentRarity Rarity => TalentRarity.Common;

    public override void Equip()
    {
        if (ManuallyActivatePotionCrafting)
        {
            return;
        }

        ActivatePotionCrafting();
    }

    public void ActivatePotionCrafting()
    {
        runManager.EnterPotionCrafting();
    }

    public override void Unequip()
    {
        
    }
}
