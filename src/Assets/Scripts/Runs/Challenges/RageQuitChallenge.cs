/*
 * Turns the warrior's rage into a hazard. The run caps the resource at 20 and sets 10 rage per
 * tick. A one-second timed event then repeats for the whole run and deals 5 damage to the player
 * each time it fires while the resource sits at its cap. Run setup also gives the common pool one
 * MaximumRageUpTalent and four CooldownReductionTalent entries, and drops HealthUp, ParryUp and
 * the CriticalTiming epic.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 0108
#nullable disable warnings

public class RageQuitChallenge : ChallengeData 
{
	private const int MAXIMUM_RAGE = 20;
	private const int DAMAGE_TO_TAKE = 5;
	private const float TIME_BETWEEN_TICKS = 1.0f;
    private const int RAGE_PER_TICK = 10;

    public override string ClassReference => "WarriorClass";
	public override string IconReference => "MaximumRageUp";
	public override string SkinReference => typeof(GamerSkin).ToString();
	public override int MasteryCompletionRequirement => 5;

    /// <summary>
    /// Fills the placeholders in the inherited lines: the first takes the rage cap (20) and the
    /// second the damage per tick (5), so the base list needs at least two entries.
    /// </summary>
    protected override List<string> GetNegativeLines()
    {
        List<string> list = base.GetNegativeLines();

        list[0] = String.Format(list[0], MAXIMUM_RAGE);
        list[1] = String.Format(list[1], DAMAGE_TO_TAKE);
        return list;
    }

    public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> list = new List<Ability>();
			list.Add(new LightningStrikeAbility());
			return list;
		}
	}

	public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        runManager.CharacterSheet.RagePerTick = RAGE_PER_TICK;
    }

    public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
		runManager.PlayerInstance.Resource.MaximumValue = MAXIMUM_RAGE;
		AddDamageTimedEvent();
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(MaximumRageUpTalent), 1);
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(CooldownReductionTalent), 4);
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(HealthUpTalent));
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(ParryUpTalent));
		runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(CriticalTimingTalent));
		runManager.CharacterClass.AddPrimaryStat(CombatStat.CooldownReduction);
    }

    private void AddDamageTimedEvent()
	{
		Manager.Get<GameEventsManager>().AddTimedEvent(TIME_BETWEEN_TICKS).OnTimedEventEnded.AddListener(OnDamageTimedEventEnded);
	}

	private void OnDamageTimedEventEnded(TimedEvent timed_event)
	{
		// The timer is re-armed before the check, so the loop keeps running on ticks that deal no
		// damage.
		AddDamageTimedEvent();

		// Damage lands only when current rage is at or above the maximum: 20 of 20 hurts, 19 of 20
		// does not.
		if(runManager.PlayerInstance.Resource.CurrentValue < runManager.PlayerInstance.Resource.MaximumValue)
		{
			return;
		}

		runManager.PlayerInstance.TryTakeDamage(DAMAGE_TO_TAKE);
    }
}
