/*
 * Fires a timed burst of basic attacks in one chosen direction and shocks every living enemy at
 * the moment of use. During the burst, animation is overridden and directional input is disabled.
 * Each attack is its own timed event, and the final one also hands animation and input back.
 * CanUseAbility refuses while the player's animation is overridden, which includes this ability's
 * own burst while it is still running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class PistolsAtDawnAbility : DirectionalAbility
{
	private const int NUMBER_OF_ATTACKS = 12;

    public override string ReferenceName { get => "Make It Rain"; }
    public override string Description => "Fire " + NUMBER_OF_ATTACKS + " Basic Attacks without the need to Reload and apply "+ StatusEffectsToDisplay()[0].Name +" to all enemies";
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), NUMBER_OF_ATTACKS, StatusEffectsToDisplay()[0].Name);
	public override int BaseCost => 10;
    public override float BaseCooldown => 30;
    public override bool CanUseAbility => base.CanUseAbility && runManager.PlayerInstance.AnimationOverriden == false;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffectsToDisplay = new List<StatusEffect>();
        statusEffectsToDisplay.Add(new ShockedStatusEffect());
        return statusEffectsToDisplay;
    }

	protected override void OnUsed(Direction direction)
    {
		#region Step 1 - Setup Reuseable Variables
		PlayerUnit player_unit = runManager.PlayerInstance;

        player_unit.AnimationOverriden = true;

        inputManager.DirectionalInputDisabled = true;

        player_unit.Animator.SetBool("IsShooting", true);

		#endregion

		#region Step 2 - Set Timers
		// Attack i fires at i/6 seconds, so the twelve attacks span 0 to 11/6, about 1.83 seconds.
		float frameDuration = 1f / 6f;

		for (int i = 0; i < NUMBER_OF_ATTACKS; i++)
		{
			float delay = frameDuration * i;
            TimedEvent timedEvent = gameEventsManager.AddTimedEvent(delay);
            timedEvent.OnTimedEventEnded.AddListener(timed_event => {
                playerUnit.ExecuteAttack(direction, false, true, false);
            });

            // Only the final timer restores animation and directional input, so the lock lasts
            // until the last shot is due.
            if (i == NUMBER_OF_ATTACKS - 1)
            {
                timedEvent.OnTimedEventEnded.AddListener(timed_event => {
                    player_unit.AnimationOverriden = false;
                    inputManager.DirectionalInputDisabled = false;
                });
            }
        }
            
        // Shocked is applied to the enemies alive right now, not delayed with the attacks.
        List<EnemyUnit> livingEnemyUnits = levelManager.LivingEnemyUnits;

        for (int i = 0; i < livingEnemyUnits.Count; i++)
        {
            livingEnemyUnits[i].TryAddStatusEffect(new ShockedStatusEffect());
        }
		#endregion
	}
}
