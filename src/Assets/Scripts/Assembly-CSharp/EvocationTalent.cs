/*
 * Cuts 2 seconds from the cooldown of every other ability on cooldown whenever an ability is used,
 * through the run manager's OnAbilityUsed event, and procs when at least one cooldown was cut.
 */
using System.Collections.Generic;
using System.Linq;

public class EvocationTalent : Talent
{
	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	public override string ReferenceName
	{
		get
		{
			return "Evocation";
		}
	}

	public override string Description
	{
		get
		{
			return "Whenever you cast a spell you reduce the cooldown of other spells that are on cooldown by " + 2f.ToString() + " seconds.";
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 2f);
	}

	public override void Equip()
	{
		this.runManager.OnAbilityUsed.AddListener(new UnityEngine.Events.UnityAction<Ability>(this.OnAbilityUsed));
	}

	public void OnAbilityUsed(Ability ability)
	{
		// The used ability is excluded and only abilities already on cooldown are kept, and ToList
		// fixes that set before any cooldown is reduced.
		List<Ability> list = (from a in this.runManager.CharacterSheet.AbilityList
		where a.AbilityIsOnCooldown && a != ability
		select a).ToList<Ability>();
		for (int i = 0; i < list.Count; i++)
		{
			list[i].ReduceCooldown(2f);
		}
		// With no other ability on cooldown nothing is reduced and the talent does not proc.
		if (list.Count > 0)
		{
			this.ProcTalent();
		}
	}

	public const float ABILITY_COOLDOWN_REDUCTION = 2f;
}
