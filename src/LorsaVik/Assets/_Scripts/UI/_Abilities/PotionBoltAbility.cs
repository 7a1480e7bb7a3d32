/*
 * Builds the potion bolt projectile ability. Its second herb picks one of four variants or a plain
 * bolt, and that choice sets the name, localized texts, prefab, charges and hit behaviour. OnUsed
 * may fire one extra bolt. Every bolt passes through the FireProjectile override, which subscribes
 * OnUnitHit and OnAttackCollided to it. Those handlers apply the variant's effect: extra piercing
 * on burning targets, two extra bolts from frostbitten ones, a heal on a kill, or an Ability Power
 * boost on a kill. The boost total is kept in magicBoltAbilityPowerAdded, and OnDayComplete undoes
 * it when the night ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PotionBoltAbility : ProjectileAbility
{
    private const float MAGIC_BOLT_ABILITY_POWER_INCREASE = 0.15f;

    private const float VAMPIRIC_BOLT_HEAL_CHANCE = 1f;
    private const int VAMPIRIC_BOLT_HEAL_AMOUNT = 5;

    private const int FROST_BOLT_ADDITIONAL_MISSILES = 2;

    /// <summary>
    /// Ability Power this instance has added to the character sheet during the current night. A
    /// value of zero also means OnDayComplete is not subscribed yet, and OnUnitHit relies on that
    /// to subscribe only once.
    /// </summary>
    private float magicBoltAbilityPowerAdded = 0f;
    
    /// <summary>
    /// Marks the weaker plain bolt. It always lowers damage to 3 and charges to 3. It renames the
    /// bolt Minor Energy Bolt only when SecondIngredient matches none of the four named herbs.
    /// </summary>
    public bool IsNoIngredient = false;

    public override bool CanHaveMultipleCopies => true;

    /// <summary>
    /// The returned name also selects the prefab through prefabReference, so each string here has
    /// to match a prefab name once its spaces are removed.
    /// </summary>
    public override string ReferenceName
    {
        get
        {
            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    return "Vampiric Bolt";

                case HerbType.Bubblebloom:
                    return "Frost Bolt";

                case HerbType.Cinderoot:
                    return "Flame Bolt";

                case HerbType.Mageleaf:
                    return "Magic Bolt";

                // Any other value falls through to the energy bolt names. This includes
                // HerbType.Length, which the rest of the class treats as no second herb.
                default:

                    if (IsNoIngredient)
                    {
                        return "Minor Energy Bolt";
                    }    
                    else
                    {
                        return "Energy Bolt";
                    }
            }
        }
    }

    protected override string GetLocalizedName()
    {
        if (SecondIngredient != HerbType.Length)
        {
            // The key is built from the enum name. For example, Bloodthistle gives
            // Ability-PotionBolt-BloodthistleName. HerbType.Length falls back to the base name.
            return Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionBolt-" + SecondIngredient.ToString() + "Name");
        }

        return base.GetLocalizedName();
    }

    public override string Description
    {
        get
        {
            string toReturn = "Fire a bolt that deals " + Damage + " damage";

            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    toReturn += " and restores " + VAMPIRIC_BOLT_HEAL_AMOUNT + " HP if it kills an enemy";
                    break;

                case HerbType.Bubblebloom:
                    // Index 0 is the single effect that GetStatusEffectsToDisplay builds for this
                    // herb: Frostbite here, and Burning for Cinderoot.
                    toReturn += ", if the target has " + StatusEffectsToDisplay()[0].Name + " you fire another " + FROST_BOLT_ADDITIONAL_MISSILES + " in random directions";
                    break;

                case HerbType.Cinderoot: 
                    toReturn += ", if the target is " + StatusEffectsToDisplay()[0].Name + " it pierces them";
                    break;

                case HerbType.Mageleaf: 
                    toReturn += ", killing an enemy increases your Ability Power by " + (MAGIC_BOLT_ABILITY_POWER_INCREASE * 100) + "% until the end of the Night";
                    break;
            }

            return toReturn;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage);
    }

    protected override bool SuffixActive()
    {
        return true;
    }

    protected override string GetSuffix()
    {
        if (SecondIngredient != HerbType.Length)
        {
            // The localized suffix is a format string whose placeholders are filled with the
            // herb's numbers below. Bubblebloom fills two placeholders (the effect name, then the
            // missile count), and the other herbs fill one.
            var suffix = Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionBolt-" + SecondIngredient.ToString() + "Suffix");

            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    suffix = string.Format(suffix, VAMPIRIC_BOLT_HEAL_AMOUNT);
                    break;

                case HerbType.Bubblebloom:
                    suffix = string.Format(suffix, StatusEffectsToDisplay()[0].Name, FROST_BOLT_ADDITIONAL_MISSILES);
                    break;

                case HerbType.Cinderoot:
                    suffix = string.Format(suffix, StatusEffectsToDisplay()[0].Name);
                    break;
                    
                case HerbType.Mageleaf: 
                    suffix = string.Format(suffix, MAGIC_BOLT_ABILITY_POWER_INCREASE * 100);
                    break;
            }

            return suffix;
        }

        return base.GetSuffix();
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // Only Cinderoot and Bubblebloom list an effect here, and each call creates a fresh
        // instance.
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
    
    public override int BaseCost => 0;

    public override int BaseMaxCharges
    {
        get
        {
            // A bolt without a second herb, or the no-ingredient bolt, gets 3 charges; every named
            // variant gets 20.
            if (IsNoIngredient)
            {
                return 3;
            }
            
            if (SecondIngredient == HerbType.Length)
            {
                return 3;
            }

            return 20;
        }
    }
    
    public override float BaseCooldown => 2.0f;

    public override float ProjectileSpeed => 5.0f;

    public override int BaseDamage
    {
        get
        {
            if (IsNoIngredient)
            {
                return 3;
            }
            
            return 5;
        }
    }
    
    public override string IconReference
    {
        get
        {
            var icon = base.IconReference;

            // Appends the fourth herb's enum name to the base icon key. HerbType.Length leaves the
            // key unchanged.
            if (FourthIngredient != HerbType.Length)
            {
                icon += FourthIngredient;
            }

            return icon;
        }
    }

    /// <summary>
    /// For example, Frost Bolt becomes FrostBolt, which is then passed to GetAbilityPrefab.
    /// </summary>
    protected string prefabReference => ReferenceName.Replace(" ", "");

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(prefabReference);

    public override bool IsPotionAbility => true;

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();
        // This is set after the base call, so Mageleaf ends up as the first herb whatever the base
        // assigned.
        FirstIngredient = HerbType.Mageleaf;
    }

    protected override void OnUsed(Direction direction)
    {
        base.OnUsed(direction);


        // When RepetativeHasProcced is set, one more bolt is fired. Its direction comes from
        // GetRandomDirection, which is given a list holding the direction just used; the loop runs
        // once.
        if (runManager.CharacterSheet.RepetativeHasProcced)
        {
            List<Direction> invalidDirections = new List<Direction>() { direction };
            List<Direction> pickedDirections = invalidDirections;

            for (int i = 0; i < 1; i++)
            {
                var directionToFire = InputManager.GetRandomDirection(pickedDirections);
                FireProjectile(directionToFire);
                pickedDirections.Add(direction);
            }
        }
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        var bullet = base.FireProjectile(direction);
        // A null bullet means nothing was fired, so no handlers are attached.
        if (bullet == null)
        {
            return null;
        }
            
        // Every bolt fired through here gets both handlers, including the extras from OnUsed and
        // OnAttackCollided. As a result, a frost extra that reaches another frostbitten enemy
        // fires two more bolts.
        bullet.OnUnitDamaged.AddListener(OnUnitHit);
        bullet.OnAttackCollided.AddListener(OnAttackCollided);

        return bullet;
    }

    public void OnAttackCollided(Attack attack, Unit unit)
    {
        var enemyUnit = unit as EnemyUnit;
        if (enemyUnit == null)
        {
            return;
        }

        if (SecondIngredient  == HerbType.Cinderoot)
        {
            var burningStatus = enemyUnit.GetStatusEffect<BurningStatusEffect>();
            if (burningStatus != null)
            {
                // Adds one point of piercing per burning enemy hit, so a bolt that hits two
                // burning enemies gains two points.
                attack.SetPiercing(attack.Piercing + 1);
            }
        }

        if  (SecondIngredient  == HerbType.Bubblebloom)
        {
            var targetingStatus = enemyUnit.GetStatusEffect<FrostbiteStatusEffect>();

            var bullet = (Bullet)attack;

            if (targetingStatus != null && bullet != null)
            {
                List<Direction> invalidDirections = new List<Direction>() {  };
                List<Direction> pickedDirections = invalidDirections;

                // Fires two extra bolts. Each chosen direction is added to the list before the
                // next GetRandomDirection call.
                for (int i = 0; i < FROST_BOLT_ADDITIONAL_MISSILES; i++)
                {
                    var direction = InputManager.GetRandomDirection(pickedDirections);
                    pickedDirections.Add(direction);
                    FireProjectile(direction);
                }
            }
        }
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        var enemyUnit = unit as EnemyUnit;
        if (enemyUnit == null)
        {
            return;
        }

        if (SecondIngredient == HerbType.Mageleaf)
        {
            if (enemyUnit.Dead)
            {
                // Each kill raises the multiplier at once. Three kills in one night add 0.45, and
                // OnDayComplete removes the whole amount.
                runManager.CharacterSheet.AbilityPowerMultiplier += MAGIC_BOLT_ABILITY_POWER_INCREASE;
                
                // A zero total means no listener yet this night. This check has to come before the
                // total grows, or OnDayComplete would never be subscribed.
                if (magicBoltAbilityPowerAdded == 0)
                {
                    levelManager.OnNightComplete.AddListener(OnDayComplete);
                }
                
                magicBoltAbilityPowerAdded += MAGIC_BOLT_ABILITY_POWER_INCREASE;
            }
        }

        if (SecondIngredient == HerbType.Bloodthistle)
        {
            if (enemyUnit.Dead)
            {
                // The roll compares Random.value against VAMPIRIC_BOLT_HEAL_CHANCE, so changing
                // that constant changes how often a kill heals for 5.
                if (Random.value < VAMPIRIC_BOLT_HEAL_CHANCE)
                {
                    playerUnit.Heal(VAMPIRIC_BOLT_HEAL_AMOUNT);
                }
            }
        }
    }

    private void OnDayComplete()
    {
        // Subtracts exactly what this instance added, resets the total and unsubscribes, so the
        // first kill of the next night subscribes again.
        runManager.CharacterSheet.AbilityPowerMultiplier -= magicBoltAbilityPowerAdded;
        magicBoltAbilityPowerAdded = 0f;
        
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
