/*
 * Legendary ability-use talent: each proc spawns a Gravestone through SummonerClass in a randomly
 * chosen direction. The talent's text and tooltip take their names from one Decay status effect
 * and one Gravestones gameplay element.
 */
using System.Collections.Generic;

public class EternalRestTalent : OnAbilityUseTalent
{
    // Properties
    public override string ReferenceName => "Eternal Rest";
    public override string Description => "Whenever you use an Ability a Gravestone appears in a random lane\n\nGravestones apply " + StatusEffectsToDisplay()[0].Name + " when hit" + StringUtility.FormatTextToReferenceStyle("Fs in chat");
    public override TalentRarity Rarity => TalentRarity.Legendary;



    // Methods
	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
        List<GameplayElement> gameplayElements = new List<GameplayElement>();
        gameplayElements.Add(new GravestonesGameplayElement());
        return gameplayElements;
	}

	protected override string GetLocalizedDescription()
	{
        // The single placeholder is filled with the name of the first displayed status effect,
        // which is the Decay entry built in GetStatusEffectsToDisplay.
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name);
	}

	protected override List<StatusEffect> GetStatusEffectsToDisplay()
	{
        List<StatusEffect> statusEffects = new List<StatusEffect>();
        statusEffects.Add(new DecayStatusEffect());
        return statusEffects;
	}



	// Methods: Public
	public override void ProcTalent(Ability ability)
	{
		base.ProcTalent(ability);
        SummonerClass.SpawnGravestoneRandomlyInDirection(InputManager.GetRandomDirection());
	}
}
