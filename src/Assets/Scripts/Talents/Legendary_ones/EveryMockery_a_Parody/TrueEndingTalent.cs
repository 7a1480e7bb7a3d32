/*
 * Cuts 2 seconds off an ability's cooldown whenever a Helper spawned by that ability dies,
 * building on the Helper-death base.
 */
using UnityEngine;
using UnityEngine.Events;

public class TrueEndingTalent : HelperDeathTalent
{
	const float ABILITY_COOLDOWN_REDUCTION = 2f;

	public override string ReferenceName => "True Ending";

	public override string Description => $"Whenever a Helper created from an ability dies in combat, reduce that ability's cooldown by {ABILITY_COOLDOWN_REDUCTION} seconds";

	public override TalentRarity Rarity => TalentRarity.Epic;

	/// <summary>
	/// A chance of 1 means every qualifying death procs.
	/// </summary>
	public override float BaseProcChance => 1f;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ABILITY_COOLDOWN_REDUCTION);
    }

    protected override bool ShouldProc(Helper helper)
    {
		// Both the flag and a non-null owner are required, because ProcTalent calls ReduceCooldown
		// on OwningAbility.
		return base.ShouldProc(helper) && helper.IsAbility && helper.OwningAbility != null;
    }

    override public void ProcTalent()
	{
		base.ProcTalent();

        mostRecentlyProccingHelper.OwningAbility.ReduceCooldown(ABILITY_COOLDOWN_REDUCTION);
    }
}
