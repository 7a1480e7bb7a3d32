/*
 * Flies every active Helper to a point chosen by its travel direction over 0.75 seconds, with its
 * collision off during the move. When the tween completes, collision comes back on and the
 * Helper's times-pierced count drops by half its Piercing.
 */
using UnityEngine;
using DG.Tweening;

public class CallOfTheHauntedAbility : Ability
{
	public override string ReferenceName { get { return "Call of the Haunted"; } }
	
	public override string Description { get { return "Your Helpers return to you and are healed for " + HEALTH_RATIO_TO_RESTORE * 100 + "% of their Maximum Health Points"; } }

	protected override string GetLocalizedDescription()
	{
		return string.Format (base.GetLocalizedDescription (), HEALTH_RATIO_TO_RESTORE * 100);
	}

	public override int BaseCost { get { return 5; } }
	
	public override float BaseCooldown { get { return 15; } }

	private const float HEALTH_RATIO_TO_RESTORE = 0.5f;

	protected override void Cast ()
	{
		Helper[] activeHelpers = combatManager.ActiveHelpers.ToArray ();

		for (int i = 0; i < activeHelpers.Length; i++)
		{
			Helper helper = activeHelpers[i];

			helper.ToggleCollision (false);
			// The direction vector for the helper's TravelDirection is scaled by ProjectileOffset,
			// and DOMove uses the result as an absolute position.
			Vector3 projectile_position = (Vector3)(InputManager.DirectionVectors[helper.TravelDirection] * runManager.CharacterSheet.ProjectileOffset);
			helper.transform.DOMove (projectile_position, 0.75f).onComplete += () =>
				{
					helper.ToggleCollision (true);
					// Mathf.RoundToInt rounds halves to the even integer, so Piercing 5 gives 2
					// and Piercing 3 also gives 2.
					int pierceRegenAmount = Mathf.RoundToInt ((float)helper.Piercing/2);
					helper.ReduceTimesPierced (pierceRegenAmount); 
				};
		}
	}
}
