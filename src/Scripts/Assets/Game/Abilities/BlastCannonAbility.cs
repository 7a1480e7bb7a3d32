/*
 * Fires a high-damage piercing lazer, then spends one charge from every other ability that has a
 * charge available. For each charge spent it schedules an extra lazer in a random direction.
 * Damage comes from the run's Attack Damage times ATTACK_DAMAGE_RATIO, and the inherited hit
 * behaviour and status-effect display are switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BlastCannonAbility : LightningBoltAbility
{
    //////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////// NUMBERS ////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////

    private const int NORMAL_ATTACK_DAMAGE = 5;
    /// <summary>
    /// Multiplier applied to the character's Attack Damage to get this ability's base damage.
    /// </summary>
    private const float ATTACK_DAMAGE_RATIO = 10;

    //////////////////////////////////////////////////////////////////////////////////////////////////////
    /////////////////////////////////////// ALL THE INHERITED ////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////////////

    public override string ReferenceName => "Blast Cannon";
    public override string Description => "Fire a piercing lazer that deals " + Damage.ToString() + " " + StringUtility.FormatTextToCalculation(ATTACK_DAMAGE_RATIO.ToString() + "x Attack Damage") + " to all enemies, uses a Charge from all other Abilities and fires another Lazer in a random direction per Charge used";

    protected override string GetLocalizedDescription()
    {
        return string.Format(
            Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-BlastCannon-Description"),
            Damage,
            ATTACK_DAMAGE_RATIO
        );
    }

    /// <summary>
    /// The result is rounded up. With no run active it uses NORMAL_ATTACK_DAMAGE: ceil(10 * 5) =
    /// 50. With an Attack Damage of 3 it gives ceil(10 * 3) = 30.
    /// </summary>
    public override int BaseDamage
    {
        get
        {
            if (runManager == null) { return Mathf.CeilToInt(ATTACK_DAMAGE_RATIO * NORMAL_ATTACK_DAMAGE); }
            return Mathf.CeilToInt(ATTACK_DAMAGE_RATIO * runManager.CharacterSheet.AttackDamage);
        }
    }

    public override int BaseMaxCharges => 1;
    public override int BaseCost => 0;
    public override float BaseCooldown => 15;

    /// <summary>
    /// Returns an empty list so that no status effects from the parent lightning ability appear in
    /// this ability's display.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        return new List<StatusEffect>();
    }

    /// <summary>
    /// base.Cast runs first. The charges are then drained from the other abilities, and the bonus
    /// lazers are scheduled afterwards through timed events.
    /// </summary>
    protected override void Cast()
    {
        base.Cast();

        int chargesUsed = 0;
        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            Ability ability = runManager.CharacterSheet.AbilityList[i];

            // The ability skips itself so that it never spends its own charge. Abilities without a
            // charge are skipped and do not add to the count.
            if (ability != this)
            {
                if (!ability.AbilityHasCharges) { continue; }

                chargesUsed++;
                ability.GainCharges(-1);
            }
        }

        // Example: with four other abilities, two of which have charges, chargesUsed is 2. Events
        // are then scheduled at 0 and at 1 * EXPANDING_CAST_PROBABILITY seconds, so the first
        // bonus lazer fires at once.
        for (int i = 0; i < chargesUsed; i++)
        {
            float time = i * EXPANDING_CAST_PROBABILITY;
            gameEventsManager.AddTimedEvent(time).OnTimedEventEnded.AddListener(OnTimedEventEnded);
        }
    } 
    
	//Randomised firing direction
	private void OnTimedEventEnded(TimedEvent e)
	{
		// The integer overload of Random.Range excludes its maximum, so this picks one of the
		// Direction values 0 to 3.
		Direction randomDirection = (Direction) UnityEngine.Random.Range(0, 4);
        FireProjectile(randomDirection);
    }

    /// <summary>
    /// Left empty so the parent's on-hit effect does not apply to this ability's lazers.
    /// </summary>
    protected override void OnUnitHit(Attack attack, Unit unit) { }
}
