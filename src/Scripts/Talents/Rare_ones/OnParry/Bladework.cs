/*
 * Each parry adds 10% Critical Strike Chance, and the bonus stacks across parries. The whole stack
 * is removed at the player's next critical strike. The added amount is tracked as a sum, and a
 * crit listener removes it and then unhooks itself.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class BladeworkTalent : OnParryTalent
{
    public const float CRIT_CHANCE_INCREASE = 0.1f;
    float CritChanceAdded;

    public override string ReferenceName => "Bladework";

    public override string Description => $"Whenever you parry an attack, gain {CRIT_CHANCE_INCREASE * 100}% chance to crit until your next critical strike";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), CRIT_CHANCE_INCREASE * 100);
    }

    public override void ProcTalent()
	{
		base.ProcTalent();

		// Summed so one removal undoes every stacked parry; for example, three parries add, and
		// later remove, 0.3.
		CritChanceAdded += CRIT_CHANCE_INCREASE;
		runManager.CharacterSheet.CriticalStrikeChance += CRIT_CHANCE_INCREASE;
		runManager.OnPlayerCrit.AddListener(OnPlayerCrit);
	}

	private void OnPlayerCrit()
	{
		RemoveBuff();
		// Unhooked after removal, so later crits do nothing until another parry re-registers the
		// listener.
		runManager.OnPlayerCrit.RemoveListener(OnPlayerCrit);
	}

	private void RemoveBuff()
	{
		runManager.CharacterSheet.CriticalStrikeChance -= CritChanceAdded;
		CritChanceAdded = 0f;
	}
}
