/*
 * Each ability use lowers that ability's flat cooldown modifier by up to half a second. The amount
 * taken is tracked per ability, and all of it is restored when the night completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ChipsAreDownTalent : Talent
{
    private const float COOLDOWN_REDUCTION = 0.5f;
    private const float MINIMUM_ABILITY_COOLDOWN = 1f;
	public override TalentRarity Rarity => TalentRarity.Rare;
	public override string ReferenceName => "Chips Are Down";
	public override string Description => $"Using an Ability reduces its cooldown by {COOLDOWN_REDUCTION} seconds until the end of the Night (down to minimum of {MINIMUM_ABILITY_COOLDOWN} second)";
    private Dictionary<Ability, float> cooldownReducedByAbility = new Dictionary<Ability, float>();

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), COOLDOWN_REDUCTION, MINIMUM_ABILITY_COOLDOWN);
	}

	public override void Equip()
	{
        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnAbilityUsed(Ability ability)
    {
        // The cut is clamped so the cooldown is not pushed below one second. A 3s cooldown loses
        // 0.5, a 1.3s cooldown loses 0.3, and a 0.8s cooldown loses 0.
        float cooldownReduced = Mathf.Min(Mathf.Max(0f, ability.Cooldown - MINIMUM_ABILITY_COOLDOWN), COOLDOWN_REDUCTION);
        ability.FlatCooldownModifier -= cooldownReduced;
        // The talent procs even when the clamped cut is zero.
        ProcTalent();

        if (cooldownReducedByAbility.ContainsKey(ability))
            cooldownReducedByAbility[ability] += cooldownReduced;
        else
            cooldownReducedByAbility.Add(ability, cooldownReduced);
    }

    private void OnNightComplete()
    {
        foreach (KeyValuePair<Ability, float> pair in cooldownReducedByAbility)
            pair.Key.FlatCooldownModifier += pair.Value;

        // The map is cleared so the next night starts with nothing to restore.
        cooldownReducedByAbility.Clear();
    }
}
