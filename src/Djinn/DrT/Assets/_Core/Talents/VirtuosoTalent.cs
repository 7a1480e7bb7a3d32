/*
 * Counts fired basic attacks and gives every fourth one ADDITIONAL_DAMAGE bonus damage, plus a
 * doubled size when the attack is a bullet. Finishing a reload resets the count.
 */
using UnityEngine;

public class VirtuosoTalent : OnBasicAttackFiredTalent
{
	public const int ADDITIONAL_DAMAGE = 4;
	int basicAttackCount;
	private const int BASIC_ATTACK_REQUIREMENT = 4;
	public const float BULLET_SIZE_MULTIPLIER = 2;

	public override string ReferenceName => "Virtuoso";

	public override string Description => "Every 4th Basic Attack in the same clip deals " + ADDITIONAL_DAMAGE.ToString() + " additional damage";

	public override string Enhancement => string.Format(base.Enhancement, ADDITIONAL_DAMAGE);

	public override TalentRarity Rarity => TalentRarity.Epic;
	public override bool ShowProc => false;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), ADDITIONAL_DAMAGE);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.PlayerInstance.OnReloadComplete.AddListener(OnReloadComplete);
	}

	private void OnReloadComplete()
	{
		// A new clip restarts the count, so attacks never carry across reloads.
		basicAttackCount = 0;
	}

	public override void OnBasicAttackFired(Attack attack)
	{
		basicAttackCount++;
		if(basicAttackCount != BASIC_ATTACK_REQUIREMENT)
			return;
		
		// Reset so that the next bonus needs four more attacks.
		basicAttackCount = 0;
		attack.AdjustBonusDamage(ADDITIONAL_DAMAGE);
		// The size is capped to the sheet's maximum: a size of 0.5 with a maximum of 0.8 doubles
		// to 1.0 and is clamped to 0.8.
		if(attack is Bullet bullet)
			bullet.SetSizeOverride(Mathf.Clamp(runManager.CharacterSheet.BulletSize * BULLET_SIZE_MULTIPLIER, 0, runManager.CharacterSheet.MaxBulletSize));
	}
}
