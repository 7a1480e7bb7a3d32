/*
 * Gates the OnAbilityUseTalent proc behind a 10% roll on each ability use. The parameterless proc
 * spawns a prism in a random lane through NinjaClass. The single Prism element in the display list
 * supplies the name used in the description and enhancement text.
 */
using System.Collections.Generic;
using UnityEngine;

public class RefractionTalent : OnAbilityUseTalent
{
    private const float PROC_CHANCE = 0.1f;

    public override string ReferenceName => "Refraction";
    public override string Description => "Whenever you use an Ability you have a " + (100f * RefractionTalent.PROC_CHANCE).ToString() + "% chance to create a " + this.GameplayElementsToDisplay()[0].Name + " in a random lane";
    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].Name);

    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 100f * RefractionTalent.PROC_CHANCE, this.GameplayElementsToDisplay()[0].Name);

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();

        gameplayElementsToDisplay.Add(new PrismGameplayElement());

        return gameplayElementsToDisplay;
    }

    /// <summary>
    /// Passes through to the base ability overload only when Random.value is at or below 0.1, about
    /// one use in ten. Other uses return before base.ProcTalent(ability) is called.
    /// </summary>
    public override void ProcTalent(Ability ability)
    {
        if(Random.value > RefractionTalent.PROC_CHANCE) 
        { 
            return; 
        }

        base.ProcTalent(ability);
    }

    /// <summary>
    /// The prism is spawned after the base proc has run.
    /// </summary>
    public override void ProcTalent()
    {
        base.ProcTalent();

        NinjaClass.SpawnPrismInRandomDirection();
    }
}
