using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Knockback
{
	// Public variables.
	public Tween KnockbackTween;

	public Knockback(Rigidbody2D rigidbody, float distance, Direction direction, UnityAction on_complete = null, EnemyUnit enemy_unit = null)
	{
		// With zero distance no tween is made and KnockbackTween stays null.
		if (distance == 0f)
		{
			return;
		}

		// Calculate the knockback position.
		Vector2 prev_position = rigidbody.position;
		// The offset is subtracted, so a normal unit is pushed against the given direction; a
		// feared unit is pushed the other way.
		Vector2 offset = enemy_unit != null && enemy_unit.Feared ? -InputManager.DirectionVectors[direction] : InputManager.DirectionVectors[direction];
		Vector2 final_position = prev_position - offset * distance;

		// Create the knockback tween.
		KnockbackTween = rigidbody.DOMove(final_position, Mathf.Min(distance, 0.75f));

		// If an enemy unit, perform the knockback stat change.
		if (enemy_unit != null)
		{
			// The knockback event fires only if the tween completes, so a killed tween never
			// reports it.
			KnockbackTween.onComplete += delegate
			{
				Manager.Get<CombatManager>().OnEnemyUnitKnockedBack.Invoke(enemy_unit, distance);
			};
		}

		// If there's an action on complete, subscribe it to the knockback.
		if (on_complete != null)
		{
			KnockbackTween.onComplete += delegate
			{
				on_complete();
			};
		}
	}

	public void CancelKnockback()
	{
		KnockbackTween.Kill();
	}
}
