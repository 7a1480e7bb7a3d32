/*
 * Gives Elemental Sprite attacks a 12% chance, rolled as each attack is fired, to be recoloured
 * and to try to add burning, frostbite, shocked and wounded effects to the enemy they hit. Equip
 * subscribes OnAttackFired to the combat manager's fired-attack event and caches the colour
 * manager. OnAttackFired then attaches OnBuffedElementalCollided only to an attack that won the
 * roll. The four status-effect fields are used only to read names for the description text.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class AllignmentTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Allignment";
		}
	}

	public override string Description
	{
		get
		{
			return string.Concat(new string[]
			{
				"Elemental Sprites have a ",
				12f.ToString(),
				"% to apply ",
				this.burningEffect.Name,
				", ",
				this.frostbiteStatusEffect.Name,
				", ",
				this.shockedStatusEffect.Name,
				" and ",
				this.woundedEffect.Name
			});
		}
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
		return string.Format(base.GetLocalizedDescription(), new object[]
		{
			12f,
			this.burningEffect.Name,
			this.frostbiteStatusEffect.Name,
			this.shockedStatusEffect.Name,
			this.woundedEffect.Name
		});
	}

	public override void Equip()
	{
		this.combatManager.OnAttackFired.AddListener(new UnityAction<Attack>(this.OnAttackFired));
		this.colourManager = Manager.Get<ColourManager>();
	}

	private void OnAttackFired(Attack attack)
	{
		if (!attack.Tags.Contains("Elemental Sprite"))
		{
			return;
		}
		// Random.value lies in [0,1] and anything above 0.12 returns, so roughly 12% of sprite
		// attacks go on, matching PROC_CHANCE and the described figure.
		if (UnityEngine.Random.value > 0.12f)
		{
			return;
		}
		attack.SetColor(this.colourManager.GetGeneralAbilityColour());
		// The collision listener goes on this one attack, so only attacks that passed the roll
		// apply the effects.
		attack.OnAttackCollided.AddListener(new UnityAction<Attack, Unit>(this.OnBuffedElementalCollided));
		this.ProcTalent();
	}

	private void OnBuffedElementalCollided(Attack attack, Unit unit)
	{
		EnemyUnit enemyUnit = unit as EnemyUnit;
		// Collisions with any unit that is not an EnemyUnit apply nothing.
		if (enemyUnit is null)
		{
			return;
		}
		// Fresh instances are made for every collision, and TryAddStatusEffect decides whether
		// each one is accepted.
		enemyUnit.TryAddStatusEffect(new BurningStatusEffect());
		enemyUnit.TryAddStatusEffect(new FrostbiteStatusEffect());
		enemyUnit.TryAddStatusEffect(new ShockedStatusEffect());
		enemyUnit.TryAddStatusEffect(new WoundedStatusEffect());
	}

	private const float PROC_CHANCE = 0.12f;

	protected ColourManager colourManager;

	/// <summary>
	/// These instances are read only for their Name in Description and GetLocalizedDescription.
	/// </summary>
	private BurningStatusEffect burningEffect = new BurningStatusEffect();

	private FrostbiteStatusEffect frostbiteStatusEffect = new FrostbiteStatusEffect();

	private ShockedStatusEffect shockedStatusEffect = new ShockedStatusEffect();

	private WoundedStatusEffect woundedEffect = new WoundedStatusEffect();
}
