/*
 * Makes hits from abilities add a randomly chosen negative status effect that is re-rolled after
 * each completed night. InitialiseForGameState picks the first effect and, in the InGame state,
 * subscribes GenerateNewStatusEffect to the night-complete event, while Equip separately
 * subscribes OnAttackHit. The description reads the shared generatedStatusEffect's name, and
 * OnAttackHit creates a new effect of its type for each hit.
 */
using System;
using UnityEngine.Events;

public class InSeasonTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "In Season";
		}
	}

	public override string Description
	{
		get
		{
			return "Your Abilities apply " + this.generatedStatusEffect.Name + " (Status Effect changes each Night)";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Legendary;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), this.generatedStatusEffect.Name);
	}

	protected override void InitialiseForGameState(GameState game_state)
	{
		base.InitialiseForGameState(game_state);
		// Runs in every game state, so Description and GetLocalizedDescription, which read
		// generatedStatusEffect.Name, have an effect to name.
		this.GenerateNewStatusEffect();
		if (game_state == GameState.InGame)
		{
			this.levelManager.OnNightComplete.AddListener(new UnityAction(this.GenerateNewStatusEffect));
		}
	}

	public override void Equip()
	{
		this.combatManager.OnAttackHit.AddListener(new UnityAction<Attack>(this.OnAttackHit));
	}

	private void OnAttackHit(Attack attack)
	{
		if (!attack.IsAbility)
		{
			return;
		}
		// A new instance of the current effect's type is built per hit through its parameterless
		// constructor; the stored instance itself is not applied.
		StatusEffect statusEffect = (StatusEffect)Activator.CreateInstance(this.generatedStatusEffect.GetType());
		attack.MostRecentEnemyHit.TryAddStatusEffect(statusEffect);
	}

	private void GenerateNewStatusEffect()
	{
		StatusEffect randomNegativeStatusEffect = StatusEffect.GetRandomNegativeStatusEffect();
		// The first call keeps any result; later calls reroll until the type differs, so
		// consecutive nights get different effects, which requires GetRandomNegativeStatusEffect
		// to be able to return more than one type.
		if (this.generatedStatusEffect != null)
		{
			while (randomNegativeStatusEffect.GetType() == this.generatedStatusEffect.GetType())
			{
				randomNegativeStatusEffect = StatusEffect.GetRandomNegativeStatusEffect();
			}
		}
		this.generatedStatusEffect = randomNegativeStatusEffect;
	}

	private StatusEffect generatedStatusEffect;
}
