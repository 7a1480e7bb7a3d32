/*
 * Adds three rounds of ghost pistol ammo and turns on the character sheet's wraithflare flag when
 * equipped. The description is built from the localized string, filled with the ammo count and the
 * name of the first status effect from GetStatusEffectsToDisplay, which is a BurningStatusEffect.
 * The gameplay element list supplies the ghost pistol entry shown with the talent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WraithflareTalent : Talent
{
    private const int GHOST_PISTOL_ADDITIONAL_AMMO = 3;

    public override string ReferenceName
    {
        get
        {
            return "Wraithflare";
        }
    }

    public override string Description
    {
        get
        {
            return GetLocalizedDescription();
        }
    }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GHOST_PISTOL_ADDITIONAL_AMMO, StatusEffectsToDisplay()[0].Name);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();
        toReturn.Add(new GhostPistolGameplayElement());
        return toReturn;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();
        toReturn.Add(new BurningStatusEffect());
        return toReturn;
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override void Equip()
    {
        // Added rather than set, so ammo from other sources is kept.
        runManager.CharacterSheet.GhostPistolAmmo += GHOST_PISTOL_ADDITIONAL_AMMO;

        runManager.CharacterSheet.HasWraithflare = true;
    }
}
