/*
 * Resource that refills at day start and fills to its maximum on every tick. Each basic attack
 * costs 5, and each attack fired or ability used calls the player's ResetLastResourceTick.
 * InitialiseForClass sets up these listeners after the base setup.
 */
using Febucci.TextAnimatorForUnity;

public class Spirit : Resource
{
	private const int BASIC_SUMMON_COST = 5;

    protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.Refill;

    public override void InitialiseForClass(CharacterSheet character_sheet)
	{
		base.InitialiseForClass(character_sheet);
		RefreshPeriodStart();
		combatManager.OnAttackFired.AddListener(OnAttackFired);
		runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
	}

	private void OnAttackFired(Attack attack)
	{
		if (attack.IsBasicAttack)
		{
			// Only basic attacks cost Spirit, but every attack resets the tick.
			ChangeCurrentResource(-BASIC_SUMMON_COST);
		}
		RefreshPeriodStart();
	}

	private void OnAbilityUsed(Ability ability)
	{
		RefreshPeriodStart();
	}

	private void RefreshPeriodStart()
	{
		runManager.PlayerInstance.ResetLastResourceTick();
	}

	public override void ApplyTick()
	{
		base.ApplyTick();
		// Each tick restores the whole pool, not a fixed amount.
		SetResourceToMaximum();
	}
}
