/*
 * Builds the potion lance ability: a projectile that pierces, does not vanish at its range, and
 * instead stops and lies on the floor. The second herb decides what a landed lance does when it
 * damages an enemy. OnUsed either fires one lance through the base or, for Mageleaf, schedules
 * several timed events; OnTimedEventEnded fires one lance for each. FireProjectile keeps at most
 * 60 lances tagged Lance and configures each bullet. OnMaxRangeReached then adds the lance to the
 * combat manager's floor count and subscribes OnAttackDiedBeforeHit and OnUnitHitAfterLanding,
 * either of which later removes it from that count. A landed lance that hits an enemy may fly back
 * toward the player or spawn a small nova that applies Frostbite or Burning.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class PotionLanceAbility : ProjectileAbility
{
    private const int STANDARD_BASE_DAMAGE = 2;

    private const float SAGES_LANCE_PROJECTILE_RATIO = 1.0f;
    
    private const float BASE_CAST_DURATION = 0.5f;
    private const float BONUS_DURATION_PER_MISSILE = 0.05f;
    private const int MAXIMUM_SAGES_LANCES = 10;

    private const float HORIZONTAL_LANE_RANGE_INCREASE = 1.0f;
    
    private const string LANCE_TAG = "Lance";

    /// <summary>
    /// Number of lances per Mageleaf cast: the Ability Power multiplier times the ratio, rounded
    /// and capped at 10. For example, 3.2 gives 3 and 12.0 gives 10. Without a runManager it is 1.
    /// A multiplier below 0.5 rounds to 0, and then OnUsed schedules no lance.
    /// </summary>
    private int sagesLancesToFire =>
        runManager == null ? Mathf.RoundToInt(SAGES_LANCE_PROJECTILE_RATIO) :
            Mathf.Min(MAXIMUM_SAGES_LANCES,  Mathf.RoundToInt(runManager.CharacterSheet.AbilityPowerMultiplier * SAGES_LANCE_PROJECTILE_RATIO));

    private const float EXPLOSION_RADIUS = 1.0f;
    private const float EXPLOSION_EXPANSION_TIME = 0.5f;

    private const string FROST_EXPLOSION_PREFAB_REFERENCE = "FrostTrapNovaParticles";
    private const string BURNING_EXPLOSION_PREFAB_REFERENCE = "FlameTrapNovaParticles";

    /// <summary>
    /// Used only for the names and descriptions of the two upgrade options in the Upgrade Tree
    /// region.
    /// </summary>
    private ExpandingEnhancementGameplayElement expandingEnhancement = new ExpandingEnhancementGameplayElement();
    private RushingEnhancementGameplayElement rushingEnhancement = new RushingEnhancementGameplayElement();
    
    public override bool CanHaveMultipleCopies => true;

    public override string ReferenceName
    {
        get
        {
            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    return "Scarlet Lance";

                case HerbType.Bubblebloom:
                    return "Glacial Lance";

                case HerbType.Cinderoot:
                    return "Flaming Lance";

                case HerbType.Mageleaf:
                    return "Sages Lance";

                default:
                    return "Lance";
            }
        }
    }

    protected override string GetLocalizedName()
    {
        if (SecondIngredient != HerbType.Length)
        {
            return Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionLance-" + SecondIngredient.ToString() + "Name");
        }

        return base.GetLocalizedName();
    }

    public override string Description
    {
        get
        {
            string toReturn = "Fire a lance that deals " + Damage + " damage. It then sticks in the ground";

            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    toReturn += " and returns to you when hit";
                    break;

                case HerbType.Bubblebloom:
                    toReturn += " and explodes when hit applying " + StatusEffectsToDisplay()[0].Name + " to nearby enemies";
                    break;

                case HerbType.Cinderoot: 
                    toReturn += " and explodes when hit applying " + StatusEffectsToDisplay()[0].Name + " to nearby enemies";
                    break;

                case HerbType.Mageleaf: 
                    // Mageleaf replaces the whole sentence instead of appending to the shared
                    // opening.
                    toReturn = "Fire " + sagesLancesToFire + " " +
                               StringUtility.FormatTextToCalculation(SAGES_LANCE_PROJECTILE_RATIO + " x Ability Power") +
                               " lances that pierces enemies, each deals " + Damage + 
                               " damage and sticks into the ground (Maximum: " + MAXIMUM_SAGES_LANCES + ")";
                    break;
            }

            return toReturn;
        }
    }

    protected override bool SuffixActive()
    {
        return true;
    }

    protected override string GetSuffix()
    {
        if (SecondIngredient != HerbType.Length)
        {
            var suffix = Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionLance-" + SecondIngredient.ToString() + "Suffix");

            switch (SecondIngredient)
            {
                case HerbType.Bubblebloom:
                    suffix = string.Format(suffix, StatusEffectsToDisplay()[0].Name);
                    break;

                case HerbType.Cinderoot:
                    suffix = string.Format(suffix, StatusEffectsToDisplay()[0].Name);
                    break;
                
                case HerbType.Mageleaf: 
                    // The Mageleaf suffix takes four values in order: lance count, ratio, Damage
                    // and cap.
                    suffix = string.Format(suffix, sagesLancesToFire, SAGES_LANCE_PROJECTILE_RATIO, Damage, MAXIMUM_SAGES_LANCES);
                    break;
            }

            return suffix;
        }

        return base.GetSuffix();
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage);
    }
    
    public override int BaseCost => 0;

    public override int BaseMaxCharges => 15;

    public override float BaseCooldown => 4.0f;

    public override float ProjectileSpeed => 7.0f;

    public override float ProjectileRange
    {
        get
        {
            // Rolled again on each read, so lances come to rest between 4 and 5 units away. A
            // Bloodthistle lance with Thistle Whistle is scaled by 1.3; for example, 4.5 becomes
            // 5.85.
            var toReturn = Random.Range(4.0f, 5.0f);
            if (runManager != null && runManager.CharacterSheet.HasThistleWhistle && SecondIngredient == HerbType.Bloodthistle)
            {
                toReturn = toReturn * 1.3f;
            }

            return toReturn;
        }
    }

    public override int BaseDamage => 2;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        if (SecondIngredient == HerbType.Cinderoot)
        {
            List<StatusEffect> effects = new List<StatusEffect>();
            effects.Add(new BurningStatusEffect());
            return effects;
        } 
        if (SecondIngredient == HerbType.Bubblebloom)
        {
            List<StatusEffect> effects = new List<StatusEffect>();
            effects.Add(new FrostbiteStatusEffect());
            return effects;
        }

        return base.GetStatusEffectsToDisplay();
    }

    public override string IconReference
    {
        get
        {
            var icon = base.IconReference;

            if (FourthIngredient != HerbType.Length)
            {
                icon += FourthIngredient;
            }

            return icon;
        }
    }

    public override List<string> GetTagsToAdd()
    {
        var toReturn = base.GetTagsToAdd();
        // The Lance tag is the key FireProjectile counts under in
        // combatManager.ActiveAttacksByTag.
        toReturn.Add(LANCE_TAG);
        return toReturn;
    }

    protected string prefabReference => ReferenceName.Replace(" ", "");

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(prefabReference);

    public override bool IsPotionAbility => true;

    /// <summary>
    /// Rolled on each read between -0.25 and 0.1. FirePosition applies it along the direction's
    /// orthogonal vector, so successive lances leave from slightly different points.
    /// </summary>
    public float PositionOrthogonalOffset => UnityEngine.Random.Range(-0.25f, 0.1f);

    #region Upgrade Tree
    public override string UpgradeADescription =>
        "[" + DisplayName + "] - " + expandingEnhancement.TalentObjectDescription;
    public override string UpgradeBDescription =>
        "[" + DisplayName + "] - " + rushingEnhancement.TalentObjectDescription;

    public override string UpgradeAName => expandingEnhancement.Name;
    public override string UpgradeBName => rushingEnhancement.Name;

    /// <summary>
    /// InputManager-independent keys for the upgrades. InitialiseAsStartingAbility maps upgrade A
    /// to a Mageleaf third herb and upgrade B to a Bubblebloom third herb.
    /// </summary>
    public override string UpgradeAReferenceName => "AddMageleaf";
    public override string UpgradeBReferenceName => "AddBubblebloom";

    #endregion

    protected override void OnUsed(Direction direction)
    {

        if (SecondIngredient == HerbType.Mageleaf)
        {
            // Spacing between lances grows slightly with their number. For 4 lances, (0.5 + 0.05 ×
            // 4) / 4 = 0.175 s, giving delays of 0, 0.175, 0.35 and 0.525 s.
            var castDuration = (BASE_CAST_DURATION + (BONUS_DURATION_PER_MISSILE * sagesLancesToFire)) /sagesLancesToFire;
            for (int i = 0; i < sagesLancesToFire; i++)
            {
                var delay = i * castDuration;
                var caster = gameEventsManager.AddTimedEvent(delay);
                // The direction is stored as an int, and OnTimedEventEnded casts it back when the
                // delay ends.
                caster.AssociatedIntegerValues.Add((int)direction);
                caster.OnTimedEventEnded.AddListener(OnTimedEventEnded);
            }
        }
        else
        {
            base.OnUsed(direction);
        }
    }

    private void OnTimedEventEnded(TimedEvent e)
    {
        var direction = (Direction)e.AssociatedIntegerValues[0];
        FireProjectile(direction);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        // Once 60 lances are active, the oldest entry at index 0 is retired before a new one is
        // fired.
        if (combatManager.ActiveAttacksByTag.ContainsKey(LANCE_TAG) &&
            combatManager.ActiveAttacksByTag[LANCE_TAG].Count >= 60)
        {
            //destroy old lance
            var lanceToDestroy = combatManager.ActiveAttacksByTag[LANCE_TAG][0];
            // An entry whose object is already destroyed is removed from the list directly; a live
            // lance is told to Die instead.
            if (lanceToDestroy == null)
            {
                combatManager.ActiveAttacksByTag[LANCE_TAG].Remove(lanceToDestroy);
            }
            else
            {
                lanceToDestroy.Die();
            }

            //limit to 60 lances at a time
            if (combatManager.ActiveAttacksByTag[LANCE_TAG].Count >= 60)
            {
                // If retiring the oldest did not bring the count below 60, this shot fires nothing
                // and returns null.
                return null;
            }
        }

        var bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }
        // In flight, the lance pierces without limit, survives reaching its range and can hit the
        // same enemy repeatedly. OnMaxRangeReached and OnUnitHitAfterLanding narrow this later.
        bullet.EnableMaxPiercing();
        bullet.DestroyOnRangeReached = false;
        bullet.CanHitSameTargetMultipleTimes = true;

        bullet.OnMaxRangeReached.AddListener(OnMaxRangeReached);

        // East and West lanes get one more unit of range; for example, 4.5 becomes 5.5.
        if (direction == Direction.East ||direction == Direction.West)
        {
            bullet.SetRange(bullet.Range + HORIZONTAL_LANE_RANGE_INCREASE);
        }

        return bullet;
    }

    public override Vector2 FirePosition(Direction direction)
    {
        var toReturn = base.FirePosition(direction);
        var offset = PositionOrthogonalOffset * InputManager.OrthogonalVectors[direction];
        return toReturn + offset;
    }

    public void OnMaxRangeReached(Attack attack)
    {
        var bullet = (Bullet)attack;
        // The lance stops where it is. Its piercing drops to 0 unless it is a Bloodthistle lance
        // or the sheet has Thistle Whistle, which are the two cases in which it later flies back.
        bullet.StopMovement = true;

        if (SecondIngredient != HerbType.Bloodthistle && !runManager.CharacterSheet.HasThistleWhistle)
        {
            bullet.SetPiercing(0);
        }

        // The floor count added here is removed by OnAttackDiedBeforeHit if the lance dies first.
        // Otherwise OnUnitHitAfterLanding removes it, unsubscribing both handlers first so a later
        // death does not remove it again.
        combatManager.AddLanceToFloor(this);
        
        bullet.OnAttackDied.AddListener(OnAttackDiedBeforeHit);
        bullet.OnUnitDamaged.AddListener(OnUnitHitAfterLanding);
    }

    private void OnAttackDiedBeforeHit(Attack attack)
    {
        combatManager.RemoveLanceFromFloor(this);
    }

    public void OnUnitHitAfterLanding(Attack attack, Unit unit)
    {
        // Only enemies trigger the landed effect; other units leave the lance lying with its
        // handlers still attached.
        if (!(unit is EnemyUnit))
        {
            return;
        }

        attack.OnAttackDied.RemoveListener(OnAttackDiedBeforeHit);
        attack.OnUnitDamaged.RemoveListener(OnUnitHitAfterLanding);
        
        combatManager.RemoveLanceFromFloor(this);
        
        // A returning lance stays stopped under tween control, restarts its collider and can hit
        // each enemy once on the way back. With both Thistle Whistle and Bloodthistle, it also
        // gains bonus damage equal to Damage.
        if (SecondIngredient == HerbType.Bloodthistle || runManager.CharacterSheet.HasThistleWhistle)
        {
            var bullet = (Bullet)attack;
            bullet.StopMovement = true;
            bullet.RestartCollider();
            bullet.CanHitSameTargetMultipleTimes = false;

            if (runManager.CharacterSheet.HasThistleWhistle && SecondIngredient == HerbType.Bloodthistle)
            {
                bullet.AdjustBonusDamage(this.Damage);
            }
            
            // Tweens over 1 second to half a unit from the player along the lance's travel
            // direction, then kills the lance.
            attack.transform.DOMove(playerUnit.transform.position + 0.5f * (Vector3)InputManager.DirectionVectors[bullet.TravelDirection],
                1.0f)
                .onComplete += () =>
            {
                attack.Die();
            };
        }

        // Frost and flame lances spawn a nova at the lance's current position.
        if (SecondIngredient == HerbType.Bubblebloom)
        {
            var position = attack.transform.position;
            CreateExplosion(position);
        }
        if (SecondIngredient == HerbType.Cinderoot)
        {
            var position = attack.transform.position;
            CreateExplosion(position);
        }
    }

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();
        FirstIngredient = HerbType.Bloodthistle;
    }

    protected override void InitialiseAsStartingAbility()
    {
        base.InitialiseAsStartingAbility();
        
        // Upgrade B is applied after A, so when both are set the third herb ends up as
        // Bubblebloom. Cooldown and charges are reset after each change.
        if (runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            ThirdIngredient = HerbType.Mageleaf;
            ResetCooldownAndCharges();
        }

        if (runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            ThirdIngredient = HerbType.Bubblebloom;
            ResetCooldownAndCharges();
        }
    }

    public GameObject GetNovaInstance()
    {
        // Only Bubblebloom and Cinderoot have an explosion prefab; any other herb returns null.
        if (SecondIngredient == HerbType.Bubblebloom)
        {
            return resourcesManager.GetParticleSystem(FROST_EXPLOSION_PREFAB_REFERENCE).gameObject;
        }

        if (SecondIngredient == HerbType.Cinderoot)
        {
            return resourcesManager.GetParticleSystem(BURNING_EXPLOSION_PREFAB_REFERENCE).gameObject;
        }

        return null;
    }

    private void CreateExplosion(Vector3 position)
    {
        // The explosion is skipped without notice when the per-frame attack limit or the nova
        // limit has been reached.
        if (!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return;
        }
        
        if (!combatManager.CanAddMoreNovas())
        {
            return;
        }
                
        // The Nova component is added to the particle object from GetNovaInstance and fired with
        // radius 1 and a 0.5 s expansion.
        var nova = GetNovaInstance().AddComponent<Nova>();
        nova.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, 0 ,1, -1);
        
        nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
        // Knockback is disabled; the status effect comes from OnUnitHitByFrostNova.
        nova.KnockbackDisabled = true;
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        // This handler serves both herbs, applying Frostbite for Bubblebloom and Burning for
        // Cinderoot. A hit on a non-enemy is logged as an error.
        var enemyUnit = unit as EnemyUnit;
        if (enemyUnit != null)
        {
            if (SecondIngredient == HerbType.Bubblebloom)
            {
                enemyUnit.TryAddStatusEffect(new FrostbiteStatusEffect());
            }
            if (SecondIngredient == HerbType.Cinderoot)
            {
                enemyUnit.TryAddStatusEffect(new BurningStatusEffect());
            }
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
