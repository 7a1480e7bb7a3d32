/*
 * A throwing-weapon talent that throws four unrotated Medal projectiles whose damage and size both
 * scale with the current combo count.
 */
using UnityEngine;

public class DivineChainTalent : ThrowingWeaponTalent
{
	public override string ReferenceName => "Medals!";

	public override string Description => "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw Medals in all 4 directions that deal bonus damage equal to your current Combo Points";

	public override TalentRarity Rarity => TalentRarity.Mythic;

	protected override string projectilePrefabReference => "Medal";

	protected override int projectilesToThrow => 4;

	protected override bool rotateToDirection => false;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"));
	}

	/// <summary>
	/// Clamped to at least 1, so a combo of zero still deals 1 damage.
	/// </summary>
	protected override int damage => Mathf.Max(runManager.GetCurrentComboCount(), 1);

	protected override float GetSizeMultiplier()
	{
		// Lerp clamps its fraction to the range 0 to 1: a combo of 0 gives size 1, 500 gives 1.75,
		// and 1000 or more stays at 2.5.
		return Mathf.Lerp(1f, 2.5f, (float)runManager.GetCurrentComboCount() / 1000f);
	}
}
