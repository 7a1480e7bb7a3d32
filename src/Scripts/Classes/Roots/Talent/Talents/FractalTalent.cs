/*
 * Listens for attacks striking other attacks. When the struck attack carries the Prism tag, the
 * striker's knockback bonus multiplier goes up by one. The Prism display element supplies the name
 * used in every description.
 */
using System.Collections.Generic;
using UnityEngine;

public class FractalTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Fractal";
        }
    }

    public override string Description
    {
        get
        {
            return this.GameplayElementsToDisplay()[0].PluralName + " also double the Knockback of your Basic Attacks";
        }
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
        gameplayElementList.Add(new PrismGameplayElement());
        return gameplayElementList;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].PluralName);
    }

    public override void Equip()
    {
        this.combatManager.OnAttackStruck.AddListener(new UnityEngine.Events.UnityAction<Attack, Attack>(this.OnAttackStruck));
    }

    private void OnAttackStruck(Attack target, Attack striker)
    {
        if (!target.Tags.Contains("Prism"))
            return;
        // Added, not multiplied: a multiplier of 1 becomes 2, and a striker that passes through
        // two Prisms goes from 1 to 3 if the event fires for each.
        ++striker.KnockbackBonusMultiplier;
    }
}
