/*
 * Status that makes an enemy afraid for three seconds. Add switches fear on and turns the enemy to
 * face the opposite way, and Remove switches fear off and turns it back. A slow from the sheet's
 * FearSlowAmount is applied and removed with it.
 */
using Febucci.TextAnimatorForUnity;
using UnityEngine;
public class FearedStatusEffect : StatusEffect
{
    public override string StatusEffectParticlesReference => "FearedStatusEffect";
    public override string Name => "<shake a=0.5><color=#964B00>" + base.Name + "</color></shake>";

    public override string Description
    {
        get
        {
            // Shows the slowing text only inside a run with a positive slow; the slow appears as a
            // percentage.
            if (Manager.Get<RunManager>() != null && SlowAmount > 0f)
                return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("StatusEffect-Feared-DescriptionSlowing"), 100f * SlowAmount, Duration.ToString());

            return string.Format(base.Description, Duration.ToString());
        }
    }

    public override float Duration => 3f;

    public override Vector3 ParticleOffset => Vector3.up * 0.3f;

    public float SlowAmount => Manager.Get<RunManager>().CharacterSheet.FearSlowAmount;

    protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		enemy.SetFear(true);
		// Turning to the opposite direction on both Add and Remove restores the original facing,
		// as long as nothing else changes it while the enemy is afraid.
		enemy.SetFacingDirection(InputManager.GetOppositeDirection(enemy.currentFaceDirection));
		if (SlowAmount > 0f)
		{
			enemy.SetSlow(SlowAmount);
		}
	}

	public override void Remove(EnemyUnit enemy)
	{
		base.Remove(enemy);
		enemy.SetFear(false);
		enemy.SetFacingDirection(InputManager.GetOppositeDirection(enemy.currentFaceDirection));
		if (SlowAmount > 0f)
		{
			// Passes the negated amount to undo Add's slow; it matches only if FearSlowAmount did
			// not change in between.
			enemy.SetSlow(-SlowAmount);
		}
	}
}
