/*
 * Fires a burst of treasure missiles using the magic-missile behaviour. The burst starts at 2 and
 * gains 2 each time the player enters a shop, capped at 50. Add subscribes to the run's
 * shop-entered event, and the counter it updates feeds baseMissilesToFire.
 */
using UnityEngine;

public class DepositAbility : MagicMissilesAbility {
	
	public override string ReferenceName => "Deposit";

	public override string Description => "Fire " + MissilesToFire + " Treasures in random lanes each dealing " + BaseDamage + " damage\n\n(Entering a Shop increases the number of Treasures by " + MISSILES_TO_FIRE_PER_SHOP + " fired up to " + 50 + ")";
	
	protected override string GetLocalizedDescription()
	{
		return string.Format(
			Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-Deposit-Description"),
			MissilesToFire,
			BaseDamage,
			MISSILES_TO_FIRE_PER_SHOP,
			50
		);
	}

	protected override string missilePrefabReference => "Treasure";
	
	private const int BASE_MISSILES_TO_FIRE = 2;
	private const int MISSILES_TO_FIRE_PER_SHOP = 2;
	private int shopsEntered = 0;
	/// <summary>
	/// Example: after 5 shops this gives 2 + 2 * 5 = 12. With no run active it is 2.
	/// </summary>
	protected override int baseMissilesToFire => runManager == null ? BASE_MISSILES_TO_FIRE : BASE_MISSILES_TO_FIRE + MISSILES_TO_FIRE_PER_SHOP * shopsEntered;
	/// <summary>
	/// The cap is reached at 24 shops: 2 + 2 * 24 = 50.
	/// </summary>
	public override int MissilesToFire => Mathf.Min(50, baseMissilesToFire);
	
	public override float BaseCooldown => 10;
	
	public override float ProjectileBobOffset => 0;
	public override float ProjectileBobSpeed => 0;
	public override bool RotateToDirection => false;

	public override bool IsOriginalMagicMissiles => false;

	public override int BaseDamage => 10;
	
	/// <summary>
	/// The shop listener is attached when the ability is added, so only shops entered after that
	/// point count.
	/// </summary>
	public override void Add()
	{
		base.Add();
		runManager.OnShopEntered.AddListener(OnShopEntered);
	}

	private void OnShopEntered()
	{
		shopsEntered ++;
	}
}
