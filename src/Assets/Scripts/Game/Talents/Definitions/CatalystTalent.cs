/*
 * Gives each completed quest a 25% chance to create a prism in a random lane through
 * NinjaClass.SpawnPrismInRandomDirection. The roll and the quest subscription come from
 * QuestCompletionTalent. This class only supplies the chance and the effect. The display list
 * holds a single Prism element, which the description and enhancement text read at index 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatalystTalent : QuestCompletionTalent
{
    public override string ReferenceName => "Catalyst";
    public override string Description => "Whenever you Complete a Quest you have a " + (100f * this.procChance).ToString() + "% chance to create a " + this.GameplayElementsToDisplay()[0].Name + " in a random lane";
    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();

        gameplayElementsToDisplay.Add(new PrismGameplayElement());

        return gameplayElementsToDisplay;
    }

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 100f * this.procChance, this.GameplayElementsToDisplay()[0].Name);
    
    public override TalentRarity Rarity => TalentRarity.Rare;
    /// <summary>
    /// Replaces the base chance of 1. The base handler skips the proc whenever Random.value is
    /// above 0.25.
    /// </summary>
    protected override float procChance => 0.25f;

    public override void ProcTalent()
    {
        base.ProcTalent();

        NinjaClass.SpawnPrismInRandomDirection();
    }
}
