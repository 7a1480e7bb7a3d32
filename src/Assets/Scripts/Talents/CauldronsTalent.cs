/*
 * Defines a thrown-cauldron talent whose damage is three times the character's ability power,
 * rounded to an integer. Equip caches the loot manager, and FireProjectile attaches OnUnitKilled
 * to each cauldron's kill event. That handler then spawns a random alchemist loot object where the
 * killed unit stood.
 */
using UnityEngine;

public class CauldronsTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Cauldrons!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Cauldrons in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation(ABILITY_POWER_RATIO.ToString() + " x Ability Power", true, false) + " damage, if it kills an enemy they turn into a random piece of Loot"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Epic; }
    }

    protected override string projectilePrefabReference
    {
        get { return "Cauldron"; }
    }
    protected override int damage
    {
        get
        {
            // Mathf.RoundToInt rounds halves to even, e.g. a multiplier of 1.5 gives 4.5 and so 4;
            // without a run manager the damage is just the ratio, 3.
            if (runManager != null) return Mathf.RoundToInt(runManager.CharacterSheet.AbilityPowerMultiplier * ABILITY_POWER_RATIO);
            return Mathf.RoundToInt(ABILITY_POWER_RATIO);
        }
    }

    private const int ABILITY_POWER_RATIO = 3;

    private LootManager lootManager;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, ABILITY_POWER_RATIO);
    }

    public override void Equip()
    {
        base.Equip();
        lootManager = Manager.Get<LootManager>();
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;
        bullet.OnUnitKilled.AddListener(OnUnitKilled);

        return bullet;
    }

    private void OnUnitKilled(Attack attack, Unit unit)
    {
        // Unsubscribes from the attack that reported the kill, so when that attack is the cauldron
        // itself it yields loot for its first kill only.
        attack.OnUnitKilled.RemoveListener(OnUnitKilled);

        lootManager.AddRandomAlchemistLootObjectToLocation(unit.transform.position);
    }
}
