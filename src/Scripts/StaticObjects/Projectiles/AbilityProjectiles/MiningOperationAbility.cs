/*
 * Places a mine cart a random 1.6 to 2 units ahead of the player. The cart can hit the same enemy
 * repeatedly within a small hit budget and applies weak knockback, and it produces gold at each
 * start of night. The gold comes from a CreateLootEventResponder added to the cart. That responder
 * repeats on every StartOfNight event and doesn't fire on placement. It uses the same base count
 * and luck multiplier that GoldToGenerate uses for the description. Up to ten carts count toward
 * the base class's limit.
 */
using UnityEngine;

public class MiningOperationAbility : PermanentProjectileAbility
{
    public override GameObject ProjectilePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(GOLD_MINE_PREFAB_REFERENCE);
        }
    }
    public override string ReferenceName => "Mining Operation";
    public override string Description => "Unearth a Mine Cart, at the start of each Night it generates " + GoldToGenerate().ToString() + "\n" + StringUtility.FormatTextToCalculation(BASE_GOLD_COINS.ToString() + " + (" + GOLD_COINS_LUCK_MULTIPLIER.ToString() + "x Luck)") + " Gold Coins (Maximum " + MaximumObjectCount.ToString() + " Mine Carts)";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GoldToGenerate(), BASE_GOLD_COINS, GOLD_COINS_LUCK_MULTIPLIER, MaximumObjectCount);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 30f;
    public override int BaseDamage => 0;
    public override int MaximumObjectCount => 10;
    public override float ProjectileSpeed => 0;
    public override bool RotateToDirection => false;

    private const int GOLD_MINE_BONUS_HITS = 1;

    private const string GOLD_MINE_PREFAB_REFERENCE = "GoldMine";

    public const float MIN_PROJECTILE_FIRE_POSITION_OFFSET = 1.6f;
    public const float MAX_PROJECTILE_FIRE_POSITION_OFFSET = 2f;
    private const float GOLD_MINE_KNOCKBACK = 0.5f;

    private const int BASE_GOLD_COINS = 5;
    private const float GOLD_COINS_LUCK_MULTIPLIER = 10f;

    private int GoldToGenerate()
    {
        // Without a runManager the description shows the base 5 coins. Otherwise it shows the
        // luck-scaled amount from GetLootToDrop, computed with the same parameters the cart's
        // responder receives.
        if (runManager == null)
        {
            return BASE_GOLD_COINS;
        }
        return CreateLootEventResponder.GetLootToDrop(BASE_GOLD_COINS, true, GOLD_COINS_LUCK_MULTIPLIER);
    }

    public override Vector2 FirePosition(Direction direction)
    {
        float positionOffset = Random.Range(MIN_PROJECTILE_FIRE_POSITION_OFFSET, MAX_PROJECTILE_FIRE_POSITION_OFFSET);
        return (Vector2)playerUnit.transform.position + InputManager.DirectionVectors[direction] * positionOffset;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }
        bullet.OverridenLayerName = "BridgeLevel";
        // The hit budget is one plus the character's AdditionalMineCartHits; for example, 2
        // additional hits give 3.
        bullet.SetPiercing(GOLD_MINE_BONUS_HITS + runManager.CharacterSheet.AdditionalMineCartHits);
        bullet.CanHitSameTargetMultipleTimes = true;
        bullet.KnockbackOverride = GOLD_MINE_KNOCKBACK;

        var lootResponder = bullet.gameObject.AddComponent<CreateLootEventResponder>();
        lootResponder.HasLuckScaling = true;
        lootResponder.BaseCount = BASE_GOLD_COINS;
        lootResponder.LuckMultiplier = GOLD_COINS_LUCK_MULTIPLIER;
        // With FirstEventIsInstant false, the cart pays nothing when placed. With Repeat true, it
        // pays again at every start of night.
        lootResponder.FirstEventIsInstant = false;
        lootResponder.TargetEventType = AttackEventType.StartOfNight;
        lootResponder.Repeat = true;

        return bullet;
    }
}
