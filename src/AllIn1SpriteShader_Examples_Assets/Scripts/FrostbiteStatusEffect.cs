/*
 * Status that slows an enemy for four seconds and can make it more vulnerable to ability crits.
 * Add applies the slow and adds the bonus crit chance to the enemy, and Remove takes both back.
 * Both amounts are read from the character sheet each time, with the RunManager cached lazily.
 */
using Febucci.TextAnimatorForUnity;
using UnityEngine;
public class FrostbiteStatusEffect : StatusEffect
{
	public const float MOVEMENT_SPEED_REDUCTION = 0.5f;
    private RunManager runManager;

    public override string StatusEffectParticlesReference => "FrostbiteStatusEffect";

    public override string Name => "<shake a=0.5><color=#6DCFFF>" + base.Name + "</color></shake>";

    public override bool BossesAreImmune => false;

    public override string Description
    {
        get
        {
            // Picks the crit text only when the sheet grants bonus crit chance; values appear as
            // percentages.
            if (additionalCriticalStrikeChance > 0f)
                return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("StatusEffect-Frostbite-DescriptionCrit"), movementSpeedReduction * 100f, additionalCriticalStrikeChance * 100f, Duration);

            return string.Format(base.Description, movementSpeedReduction * 100f, Duration);
        }
    }

    public override float Duration => 4f;

    public override Vector3 ParticleOffset => Vector3.up * 0.3f;

    private float movementSpeedReduction
    {
        get
        {
            // Example: a BonusFrostbiteSlow of 0.2 gives 0.7, shown as 70 in the description.
            float speedReduction = 0.5f;
            if (runManager == null)
            {
                runManager = Manager.Get<RunManager>();
            }
            if (runManager != null)
            {
                speedReduction += runManager.CharacterSheet.BonusFrostbiteSlow;
            }
            return speedReduction;
        }
    }

    private float additionalCriticalStrikeChance
    {
        get
        {
            if (runManager == null)
            {
                runManager = Manager.Get<RunManager>();
            }
            if (runManager == null)
            {
                return 0f;
            }
            return runManager.CharacterSheet.BonusCritChanceWhenFrostbitten;
        }
    }

    protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		enemy.SetSlow(movementSpeedReduction);
		// Adds to the enemy's running total instead of setting it, so it combines with other
		// sources and Remove subtracts only its own part.
		enemy.AbilityCritVurnerability += additionalCriticalStrikeChance;
	}

	public override void Remove(EnemyUnit enemy)
	{
		base.Remove(enemy);
		// Uses values read at removal time; these undo Add exactly only if the sheet is unchanged.
		enemy.SetSlow(-movementSpeedReduction);
		enemy.AbilityCritVurnerability -= additionalCriticalStrikeChance;
	}
}
