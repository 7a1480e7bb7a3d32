/*
 * Summons two Lil' Blobs per cast. Their damage and speed get the run's blob bonuses, and every
 * hit crits. Upgrade A gives each blob a FireProjectileEventResponder that fires two small
 * TinyBlobHelper helpers. Upgrade B makes collisions with enemies apply Burning. The description,
 * status list and upgrade texts follow the same upgrade flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonLilBlobAbility : SummonAbility
{
    public override string ReferenceName => "Squelcharim";

    public override string Description
    {
        get
        {
            string text = base.Description;
            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    // This only adds text. The Tiny Blob spawning itself is set up in
                    // FireProjectile.
                    text = text + "\n\n<b>[" + UpgradeAName + "]</b> Lil' Blobs spawn two Tiny Blobs on death";
                }

                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    // Index 0 is filled here, because in game with upgrade B,
                    // GetStatusEffectsToDisplay returns a Burning entry.
                    text = text + "\n\n<b>[" + UpgradeBName + "]</b> Lil' Blobs apply " + StatusEffectsToDisplay()[0].Name + " on-hit";
                }
            }

            return text;
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> list = new List<GameplayElement>();
        list.Add(new BlobsGameplayElement());
        return list;
    }

    protected override string GetUpgradeBShortDescription() => string.Format(base.GetUpgradeBShortDescription(), StatusEffectsToDisplay()[0].Name);

    /// <summary>
    /// The suffix slot takes the crit damage multiplier, falling back to 2 outside a run.
    /// </summary>
    protected override string GetSuffix() => string.Format(base.GetSuffix(), runManager != null ? runManager.CharacterSheet.CriticalHitDamageMultiplier : 2f);

    public override string UpgradeBDescription => string.Format(base.UpgradeBDescription, UpgradeBStatusEffectsToDisplay()[0].Name);

    protected override List<StatusEffect> GetUpgradeBStatusEffectsToDisplay()
    {
        List<StatusEffect> list = new List<StatusEffect>();
        list.Add(new BurningStatusEffect());
        return list;
    }
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // Burning is listed only while in a run that has upgrade B. Otherwise the base list is
        // used.
        if (gameFlowManager.IsInGame && runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            List<StatusEffect> list = new List<StatusEffect>();
            list.Add(new BurningStatusEffect());
            return list;
        }

        return base.GetStatusEffectsToDisplay();
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 10f;
    public override string HelperReference => "LilBlobHelper";
    public string ReplicationHelperReference => "TinyBlobHelper";
    protected override int BaseHits => 1;
    public override string EnemyReference => "Lil' Blob";
    public override int BaseSummonCount => 2;
    public override int Damage
    {
        get
        {
            if (runManager == null)
            {
                return base.Damage;
            }

            // BonusBlobDamage is only added during a run.
            return base.Damage + runManager.CharacterSheet.BonusBlobDamage;
        }
    }
    /// <summary>
    /// A BonusBlobSpeed of 0.25 gives base speed × 1.75.
    /// </summary>
    public override float ProjectileSpeed => base.ProjectileSpeed * (1.5f + runManager.CharacterSheet.BonusBlobSpeed);
    /// <summary>
    /// A crit chance of 1 makes every hit a critical strike.
    /// </summary>
    protected override float CriticalStrikeChance => 1f;

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }

        // The collision listener is always attached. Upgrade B is checked on each collision, not
        // at summon time.
        bullet.OnAttackCollided.AddListener(OnAttackCollided);
        if (runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            // Upgrade A setup: two executions of TinyBlobHelper at size 0.4, speed 1.5 and damage
            // 1, aimed in this blob's summon direction. BonusHits is set to -99.
            FireProjectileEventResponder fireProjectileEventResponder = bullet.gameObject.AddComponent<FireProjectileEventResponder>();
            fireProjectileEventResponder.NumberOfExecutions = 2;
            fireProjectileEventResponder.SpawnOffsetBounds = new Bounds(Vector3.zero, Vector3.one * EXPANDING_CAST_PROBABILITY);
            fireProjectileEventResponder.BonusHits = -99;
            fireProjectileEventResponder.SizeOverride = 0.4f;
            fireProjectileEventResponder.OverrideDirection = true;
            fireProjectileEventResponder.SpawnsHelpers = true;
            fireProjectileEventResponder.Execution = new FireProjectileExecution();
            fireProjectileEventResponder.Execution.ProjectilePrefab = resourcesManager.GetHelperPrefab(ReplicationHelperReference).gameObject;
            fireProjectileEventResponder.Execution.Direction = direction;
            fireProjectileEventResponder.Execution.ProjectileSpeed = 1.5f;
            fireProjectileEventResponder.Execution.Damage = 1;
            fireProjectileEventResponder.Execution.RotateToDirection = false;
        }

        return bullet;
    }

    private void OnAttackCollided(Attack attack, Unit unit)
    {
        // Without upgrade B, collisions do nothing here.
        if (!runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            return;
        }

        // Only enemy units receive Burning, so collisions with other units are ignored.
        if (unit is not EnemyUnit enemyUnit)
        {
            return;
        }

        enemyUnit.TryAddStatusEffect(new BurningStatusEffect());
    }
}
