/*
 * Defines a piercing wave ability whose behaviour and text branch on SecondIngredient.
 * Bloodthistle costs health and heals on a second kill, Bubblebloom marks enemies and gives them
 * Frostbite when the wave ends, Cinderoot loses damage with each hit, and Mageleaf flies back
 * toward the player. FireProjectile subscribes this ability's handlers to each wave's events. The
 * enemiesHitByAttack dictionary ties each live wave to the enemies it touched: an entry is added
 * when the wave fires and removed in OnAttackDestroyed, so OnUnitHit relies on it existing for as
 * long as the wave lives.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class PotionWaveAbility : ProjectileAbility
{
    /// <summary>
    /// Shared by several variants: it is the Bloodthistle health cost, the Bloodthistle heal amount
    /// and the Mageleaf base return damage.
    /// </summary>
    private const int MAGELEAF_BASE_RETURN_DAMAGE = 5;
    private const int CRIMSON_WAVE_HEAL_REQUIREMENT = 2;
    private const int VOLCANIC_WAVE_DAMAGE_REDUCTION = 3;
    private const int CRIMSON_WAVE_HEALTH_COST = 5;

    public override bool CanHaveMultipleCopies => true;

    /// <summary>
    /// Display name and prefab key per variant; prefabReference strips the spaces, so Tidal Wave
    /// loads the prefab named TidalWave and an unmatched ingredient loads Wave.
    /// </summary>
    public override string ReferenceName
    {
        get
        {
            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    return "Crimson Wave";
                case HerbType.Bubblebloom:
                    return "Tidal Wave";
                case HerbType.Cinderoot:
                    return "Volcanic Wave";
                case HerbType.Mageleaf:
                    return "Astral Wave";
                default:
                    return "Wave";
            }
        }
    }

    VolatileEnhancementGameplayElement volatileEnhancement = new VolatileEnhancementGameplayElement();
    ImpalingEnhancementGameplayElement impalingEnhancement = new ImpalingEnhancementGameplayElement();

    /// <summary>
    /// When SecondIngredient holds HerbType.Length the base name is used; otherwise the key is
    /// built from the herb name, e.g. Ability-PotionWave-CinderootName.
    /// </summary>
    protected override string GetLocalizedName()
    {
        if (SecondIngredient != HerbType.Length) return Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionWave-" + SecondIngredient.ToString() + "Name");

        return base.GetLocalizedName();
    }

    /// <summary>
    /// Unlocalized text; the Bloodthistle case wraps the base sentence with the 5 health cost
    /// before it and the two-kill heal after it.
    /// </summary>
    public override string Description
    {
        get
        {
            string description = "Fire a wave that deals " + Damage.ToString() + " damage and passes through enemies";

            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle: description = "Take " + MAGELEAF_BASE_RETURN_DAMAGE.ToString() + " damage, " + description + " if it kills " + CRIMSON_WAVE_HEAL_REQUIREMENT.ToString() + " enemies you restore " + MAGELEAF_BASE_RETURN_DAMAGE.ToString() + " Health Points"; break;
                // Index 0 refers to the single Frostbite entry that GetStatusEffectsToDisplay
                // builds for Bubblebloom.
                case HerbType.Bubblebloom: description += " pushing them back and applying " + StatusEffectsToDisplay()[0].Name; break;
                case HerbType.Cinderoot: description += ", every hit reduces the damage dealt by " + VOLCANIC_WAVE_DAMAGE_REDUCTION.ToString(); break;
                case HerbType.Mageleaf: description += ", it then returns to you dealing " + ReturnDamage.ToString() + " more damage"; break;
            }

            return description;
        }
    }

    /// <summary>
    /// The localized template takes the current Damage as its {0} argument.
    /// </summary>
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage);
    }

    /// <summary>
    /// Only Bloodthistle reports an active prefix, and its format receives the 5 health cost as
    /// {0}.
    /// </summary>
    protected override bool PrefixActive() => SecondIngredient == HerbType.Bloodthistle;
    protected override string GetPrefix() => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionWave-" + SecondIngredient.ToString() + "Prefix"), MAGELEAF_BASE_RETURN_DAMAGE);
    /// <summary>
    /// Builds the variant sentence from a localized template and feeds each herb its own numbers,
    /// e.g. Bloodthistle gets {0}=2 kills and {1}=5 health; any other herb keeps the template
    /// unformatted.
    /// </summary>
    protected override string GetSuffix()
    {
        if (SecondIngredient != HerbType.Length)
        {
            var suffix = Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionWave-" + SecondIngredient.ToString() + "Suffix");

            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle: suffix = string.Format(suffix, CRIMSON_WAVE_HEAL_REQUIREMENT, MAGELEAF_BASE_RETURN_DAMAGE); break;
                case HerbType.Bubblebloom: suffix = string.Format(suffix, StatusEffectsToDisplay()[0].Name); break;
                case HerbType.Cinderoot: suffix = string.Format(suffix, VOLCANIC_WAVE_DAMAGE_REDUCTION); break;
                case HerbType.Mageleaf: suffix = string.Format(suffix, ReturnDamage); break;
            }

            return suffix;
        }

        return base.GetSuffix();
    }
    protected override bool SuffixActive() => true;

    public override string UpgradeADescription => "[" + DisplayName + "] - " + volatileEnhancement.TalentObjectDescription;
    public override string UpgradeBDescription => "[" + DisplayName + "] - " + impalingEnhancement.TalentObjectDescription;
    public override string UpgradeAName => volatileEnhancement.Name;
    public override string UpgradeBName => impalingEnhancement.Name;
    public override string UpgradeAReferenceName => "AddCinderoot";
    public override string UpgradeBReferenceName => "AddBloodthistle";

    /// <summary>
    /// Bubblebloom lists Frostbite so the text helpers can index it; a fresh list is built on every
    /// call.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        if (SecondIngredient == HerbType.Bubblebloom)
        {
            var effects = new List<StatusEffect>();
            effects.Add(new FrostbiteStatusEffect());
            return effects;
        }

        return base.GetStatusEffectsToDisplay();
    }

    public override int BaseCost => 0;
    public override int BaseMaxCharges => 12;
    public override float BaseCooldown => 8.0f;
    public override float ProjectileSpeed => 3.0f;
    public override float ProjectileRange => 4.0f;
    /// <summary>
    /// Per-variant base damage before scaling: Cinderoot 15, Bloodthistle 10, Mageleaf 2, every
    /// other herb 4.
    /// </summary>
    public override int BaseDamage
    {
        get
        {
            if (SecondIngredient == HerbType.Mageleaf) return 2;
            if (SecondIngredient == HerbType.Cinderoot) return 15;
            if (SecondIngredient == HerbType.Bloodthistle) return 10;

            return 4;
        }
    }
    /// <summary>
    /// Damage for the homeward leg: Mageleaf scales the base 5 through GetScaledDamage, while other
    /// variants just mirror Damage.
    /// </summary>
    public int ReturnDamage => SecondIngredient == HerbType.Mageleaf ? GetScaledDamage(MAGELEAF_BASE_RETURN_DAMAGE) : Damage;

    /// <summary>
    /// Appends the fourth ingredient's name to the base icon key when that slot is not
    /// HerbType.Length.
    /// </summary>
    public override string IconReference
    {
        get
        {
            var icon = base.IconReference;
            if (FourthIngredient != HerbType.Length) icon += FourthIngredient.ToString();
            return icon;
        }
    }

    protected string prefabReference => ReferenceName.Replace(" ", "");
    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(prefabReference);
    public override bool RotateToDirection => true;
    public override float DirectionalRotationOffset => -90.0f;
    public override bool IsPotionAbility => true;
    /// <summary>
    /// Bloodthistle also requires strictly more than 5 current health, so a player at exactly 5
    /// cannot cast it.
    /// </summary>
    public override bool CanUseAbility => SecondIngredient == HerbType.Bloodthistle ? base.CanUseAbility && runManager.PlayerInstance.CurrentHealthPoints > MAGELEAF_BASE_RETURN_DAMAGE : base.CanUseAbility;
    Dictionary<Attack, List<EnemyUnit>> enemiesHitByAttack = new Dictionary<Attack, List<EnemyUnit>>(); //Needed for ice potion only - used to add frostbite stacks to all enemies hit

    /// <summary>
    /// The first ingredient is forced to Bubblebloom after the base setup.
    /// </summary>
    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();

        FirstIngredient = HerbType.Bubblebloom;
    }

    /// <summary>
    /// Upgrade A sets the third ingredient to Cinderoot and upgrade B sets it to Bloodthistle. B is
    /// checked second, so with both upgrades the slot ends as Bloodthistle. Cooldown and charges
    /// are reset after each change.
    /// </summary>
    protected override void InitialiseAsStartingAbility()
    {
        base.InitialiseAsStartingAbility();

        if (runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            ThirdIngredient = HerbType.Cinderoot;
            ResetCooldownAndCharges();
        }

        if (runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            ThirdIngredient = HerbType.Bloodthistle;
            ResetCooldownAndCharges();
        }
    }

    /// <summary>
    /// The Bloodthistle health cost of 5 is taken after the base cast, but not when the use came
    /// from a talent.
    /// </summary>
    protected override void Cast()
    {
        base.Cast();

        if (!mostRecentUseWasFromTalent && SecondIngredient == HerbType.Bloodthistle) runManager.PlayerInstance.TryTakeDamage(MAGELEAF_BASE_RETURN_DAMAGE, null, true, null);
    }

    /// <summary>
    /// With Ebb and Flow a second wave is fired in the opposite direction, going through the same
    /// FireProjectile setup as the first.
    /// </summary>
    protected override void OnUsed(Direction direction)
    {
        base.OnUsed(direction);

        if(runManager.CharacterSheet.HasEbbAndFlow)
        {
            FireProjectile(InputManager.GetOppositeDirection(direction));
        }
    }

    /// <summary>
    /// Every wave pierces up to 1000 targets. Mageleaf waves stay alive at max range and may hit
    /// the same enemy again, which lets OnMaxRangeReached send them back through enemies they
    /// already passed.
    /// </summary>
    protected override Bullet FireProjectile(Direction direction)
    {
        var projectile = base.FireProjectile(direction);
        // When the base class spawned nothing, returns null without registering any handler or
        // dictionary entry.
        if (projectile == null) return null;

        projectile.EnableMaxPiercing();

        projectile.OnUnitDamaged.AddListener(OnUnitHit);
        projectile.OnAttackDestroyed.AddListener(OnAttackDestroyed);
        if (SecondIngredient == HerbType.Bloodthistle) projectile.OnUnitKilled.AddListener(OnUnitKilled);
        if (SecondIngredient == HerbType.Mageleaf) 
        {
            projectile.CanHitSameTargetMultipleTimes = true;
            projectile.DestroyOnRangeReached = false;
            projectile.OnMaxRangeReached.AddListener(OnMaxRangeReached);
        }
        // Registers the wave before any hit can arrive, because OnUnitHit and OnAttackDestroyed
        // index this dictionary directly.
        enemiesHitByAttack.Add(projectile, new List<EnemyUnit>());

        return projectile;
    }

    /// <summary>
    /// Attack increments KillCount before raising OnUnitKilled, so the equality holds only on the
    /// second kill: one heal of 5 per wave, none on the third or later kills.
    /// </summary>
    public void OnUnitKilled(Attack attack, Unit unit)
    {
        if(attack.KillCount == CRIMSON_WAVE_HEAL_REQUIREMENT)
        {
            playerUnit.Heal(MAGELEAF_BASE_RETURN_DAMAGE, false);
        }
    }

    /// <summary>
    /// Attack raises this only after a hit that TryTakeDamage reported as dealt; units that are not
    /// enemies are ignored.
    /// </summary>
    public void OnUnitHit(Attack attack, Unit unit)
    {
        var enemy = unit as EnemyUnit;
        if (enemy == null) return;

        // Spectral elites are neither made to stick to the wave nor recorded, so they get no
        // Frostbite later. Each enemy is recorded once per wave even if hit again.
        if (SecondIngredient == HerbType.Bubblebloom && enemy.EliteTrait != EliteTraitType.Spectral)
        {
            enemy.SetStickyTargetAttack(attack);

            if (!enemiesHitByAttack[attack].Contains(enemy)) enemiesHitByAttack[attack].Add(enemy);
        }
        else if (SecondIngredient == HerbType.Cinderoot)
        {
            // The cut applies after the current hit has dealt its damage. Example: if the wave's
            // damage starts at 15, successive hits leave 12, 9, 6, 3, 0, giving factor 0.8 and
            // scale 0.9 after the first hit and scale 0.5 at zero.
            attack.AdjustBonusDamage(-VOLCANIC_WAVE_DAMAGE_REDUCTION);

            var factor = (float)attack.Damage / Damage;
            attack.transform.localScale = (0.5f + 0.5f * factor) * Vector3.one;
        }
    }

    /// <summary>
    /// The entry is removed before use. Bubblebloom then gives one Frostbite to each recorded enemy
    /// still alive, however many times the wave hit it; Unity's null check also skips enemies whose
    /// objects were destroyed.
    /// </summary>
    private void OnAttackDestroyed(Attack attack)
    {
        var enemiesHit = enemiesHitByAttack[attack];
        enemiesHitByAttack.Remove(attack);

        if (SecondIngredient == HerbType.Bubblebloom)
        {
            for (int i = 0; i < enemiesHit.Count; i++)
            {
                var enemy = enemiesHit[i];
                if (enemy != null && !enemy.Dead)
                {
                    enemy.TryAddStatusEffect(new FrostbiteStatusEffect());
                }
            }
        }
    }

    /// <summary>
    /// Only wired for Mageleaf. The wave stops moving and restarts its collider so enemies it
    /// already touched can be hit again. It switches its damage to ReturnDamage, tweens over 2
    /// seconds to a point half a unit from the player along its original travel direction, and dies
    /// on arrival.
    /// </summary>
    private void OnMaxRangeReached(Attack attack)
    {
        var bullet = attack as Bullet;
        bullet.StopMovement = true;
        bullet.RestartCollider();
        bullet.SetBonusDamage(ReturnDamage);

        var travelDirection = bullet.TravelDirection;
        // The target is fixed at the player's position when max range is reached; the tween does
        // not follow a player who moves afterwards.
        var originPosition = playerUnit.transform.position + 0.5f * (Vector3)InputManager.DirectionVectors[travelDirection];

        attack.transform.DOMove(originPosition, 2.0f).onComplete += () =>
        {
            attack.Die();
        };
    }
}
