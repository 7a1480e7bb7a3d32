/*
 * Trades health for character size. Each cast deals a fixed 10 damage and adds 0.1 size. The whole
 * accumulated size is taken off when the night completes, and the listener then removes itself.
 */
using UnityEngine;

public class FleshPactAbility : Ability
{
	public override string ReferenceName { get { return "Flesh Pact"; } }

	public override string Description { get { return "Sacrifice " + HEALTH_TO_SACRIFICE + " Health Points to gain " + SIZE_TO_GAIN * 100 + "% Size (and Range).\n\n(This effect will not break your current Combo)"; } }

	protected override string GetLocalizedDescription()
	{
		return string.Format (base.GetLocalizedDescription (), HEALTH_TO_SACRIFICE, SIZE_TO_GAIN * 100);
	}

	public override int BaseCost { get { return 0; } }
	
	public override float BaseCooldown { get { return 5; } }

	/// <summary>
	/// The check is strict, so at exactly 10 health the ability cannot be used. This keeps the
	/// sacrifice from bringing health to zero.
	/// </summary>
	public override bool CanUseAbility { get { return base.CanUseAbility && runManager.PlayerInstance.CurrentHealthPoints > HEALTH_TO_SACRIFICE; } }

	private const float SIZE_TO_GAIN = 0.1f;
	private const int HEALTH_TO_SACRIFICE = 10;

	private float sizeAdded = 0;

	protected override void Cast()
	{
		runManager.PlayerInstance.TryTakeDamage (HEALTH_TO_SACRIFICE, null, true, null);

		// sizeAdded is 0 only on the first cast since the last reset, so the night-complete
		// listener is subscribed exactly once. Three casts add 0.3 in total, and all of it is
		// removed together.
		if (sizeAdded == 0)
			levelManager.OnNightComplete.AddListener (OnDayComplete);

		runManager.CharacterSheet.CharacterSize += SIZE_TO_GAIN;
		sizeAdded += SIZE_TO_GAIN;
	}

	private void OnDayComplete ()
	{
		runManager.CharacterSheet.CharacterSize -= sizeAdded;
		sizeAdded = 0;
		levelManager.OnNightComplete.RemoveListener (OnDayComplete);
	}
}
