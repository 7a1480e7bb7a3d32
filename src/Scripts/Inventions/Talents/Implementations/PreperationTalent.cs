/*
 * Rare talent that, on equip, adds one trap charge and 5 trap damage to the character sheet. It
 * then resets charges on every ability so the raised maximum takes effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreperationTalent : Talent
{
    private const int BONUS_TRAP_DAMAGE = 5;
    public override string ReferenceName
    {
        get
        {
            return "Preparation";
        }
    }
    public override string Description
    {
        get
        {
            return "All Trap Abilities gain an additional Maximum Charge and deal " + BONUS_TRAP_DAMAGE + " additional damage";
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new List<GameplayElement> { new TrapsGameplayElement() };
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BONUS_TRAP_DAMAGE);
    }

    public override void Equip()
    {
        runManager.CharacterSheet.AdditionalTrapCharges++;
        runManager.CharacterSheet.BonusTrapDamage += BONUS_TRAP_DAMAGE;
        // All abilities are reset, trap or not, and only after the sheet values change, so the
        // reset sees the new counts.
        for(int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            runManager.CharacterSheet.AbilityList[i].ResetCharges();
        }
    }
}
