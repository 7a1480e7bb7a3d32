/*
 * Builds the potion nova ability, an expanding burst whose second herb picks the variant and with
 * it the name, texts, particle prefab, damage, radius and on-hit effects. CreateNova takes the
 * base nova, attaches OnAttackCollider and OnUnitHitByNova, and scales its transform by the same
 * factors that Radius applies. On collision, a Cinderoot nova detonates an existing Burning or
 * applies a new one. On damage, a Bloodthistle nova applies Feared, and a Mageleaf nova that kills
 * shifts lastTimeUsed back and calls ProcAbility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PotionNovaAbility : NovaAbility
{
    private const int SANGUINE_NOVA_DAMAGE = 3;
    private const float BASE_RADIUS = 4.0f;
    /// <summary>
    /// A fraction: 0.2 shows as 20% and scales the visual by 1.2. Radius uses the same factor
    /// written out as 1.2f.
    /// </summary>
    private const float ICE_NOVA_RADIUS_BONUS = 0.2f;

    /// <summary>
    /// Seconds taken off lastTimeUsed for each kill.
    /// </summary>
    private const float ARCANE_NOVA_COOLDOWN_REDUCTION_PER_KILL = 1.0f;
    
    public override bool HasCastTime => true;
    
    public override bool CanHaveMultipleCopies => true;

    public override string ReferenceName
    {
        get
        {
            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    return "Sanguine Nova";
                
                case HerbType.Bubblebloom:
                    return "Ice Nova";
                
                case HerbType.Cinderoot:
                    return "Blaze Nova";
                
                case HerbType.Mageleaf:
                    return "Arcane Nova";

                default:
                    return "Nova";
            }
        }
    }

    protected override string GetLocalizedName()
    {
        if (SecondIngredient != HerbType.Length)
        {
            return Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionNova-" + SecondIngredient.ToString() + "Name");
        }

        return base.GetLocalizedName();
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

    /// <summary>
    /// For example, Ice Nova becomes IceNovaParticles, the name GetNovaInstance looks up.
    /// </summary>
    protected string particleSystemReference => ReferenceName.Replace(" ", "") + "Particles";

    public override bool IsPotionAbility => true;

    public override string Description
    {
        get
        {
            string toReturn = "Deal " + Damage + " damage to all nearby enemies";
            
            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    toReturn+= " and apply " + StatusEffectsToDisplay()[0].Name;
                    break;
                
                case HerbType.Bubblebloom:
                    toReturn += ", this Nova has " + (ICE_NOVA_RADIUS_BONUS * 100) + "% increased range";
                    break;
                
                case HerbType.Cinderoot:
                    // The Burning name appears twice: once as the applied effect and once as the
                    // condition for the explosion.
                    toReturn += " and apply " + StatusEffectsToDisplay()[0].Name + ", if the enemy is already " + StatusEffectsToDisplay()[0].Name + " trigger the Burning Explosion";
                    break;
                
                case HerbType.Mageleaf:
                    toReturn += ", killing an enemy reduces the cooldown of this ability by " + ARCANE_NOVA_COOLDOWN_REDUCTION_PER_KILL + " second";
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
            var suffix = Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-PotionNova-" + SecondIngredient.ToString() + "Suffix");

            switch (SecondIngredient)
            {
                case HerbType.Bloodthistle:
                    suffix = string.Format(suffix, StatusEffectsToDisplay()[0].Name);
                    break;
                
                case HerbType.Bubblebloom:
                    suffix = string.Format(suffix, ICE_NOVA_RADIUS_BONUS * 100);
                    break;
                
                case HerbType.Cinderoot:
                    suffix = string.Format(suffix, StatusEffectsToDisplay()[0].Name, StatusEffectsToDisplay()[0].Name);
                    break;
                
                case HerbType.Mageleaf:
                    suffix = string.Format(suffix, ARCANE_NOVA_COOLDOWN_REDUCTION_PER_KILL);
                    break;
            }

            return suffix;
        }

        return base.GetSuffix();
    }
    public override float BaseCooldown => 10.0f;

    public override int BaseMaxCharges => 5;

    public override int BaseCost => 0;

    public override int BaseDamage
    {
        get
        {
            // Bloodthistle deals 3; every other variant deals 2.
            if (SecondIngredient == HerbType.Bloodthistle)
            {
                return SANGUINE_NOVA_DAMAGE; 
            }
            
            return 2;
        }
    }

    protected override float Radius
    {
        get
        {
            // Starts at 4 units, becomes 4.8 with Bubblebloom, and is multiplied by 1.2 again with
            // Nuclear Option (5.76 for an ice nova). Without a runManager, the Nuclear Option
            // check is skipped.
            var radius = BASE_RADIUS;
            if (SecondIngredient == HerbType.Bubblebloom)
            {
                radius *= 1.2f;
            }

            if (runManager != null)
            {
                if (runManager.CharacterSheet.HasNuclearOption)
                {
                    return 1.2f * radius;
                }  
            }
            
            return radius;
        }
    }

    protected override float ExpansionTime => 0.5f;


    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();
        // This is set after the base call, so every potion nova has Cinderoot as its first herb.
        FirstIngredient = HerbType.Cinderoot;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        if (SecondIngredient == HerbType.Cinderoot)
        {
            List<StatusEffect> effects = new List<StatusEffect>();
            effects.Add(new BurningStatusEffect());
            return effects;
        } 
        // Bloodthistle lists Feared, which the Sanguine texts read at index 0. Bubblebloom and
        // Mageleaf fall through to the base list.
        if (SecondIngredient == HerbType.Bloodthistle)
        {
            List<StatusEffect> effects = new List<StatusEffect>();
            effects.Add(new FearedStatusEffect());
            return effects;
        }

        return base.GetStatusEffectsToDisplay();
    }

    protected override GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(particleSystemReference).gameObject;
    }

    protected override Nova CreateNova()
    {
        var nova =  base.CreateNova();
        // A null nova from the base is passed on without listeners.
        if (nova == null)
        {
            return null;
        }
        
        nova.OnAttackCollided.AddListener(OnAttackCollider);
        nova.OnUnitDamaged.AddListener(OnUnitHitByNova);
        // Visual scaling mirrors Radius: the two 1.2 factors are applied one after the other, so
        // an ice nova with Nuclear Option grows by 1.44.
        if (runManager.CharacterSheet.HasNuclearOption)
        {
            nova.transform.localScale = nova.transform.localScale * 1.2f;
        }
        
        if (SecondIngredient == HerbType.Bubblebloom)
        {
            nova.transform.localScale = nova.transform.localScale * (1 + ICE_NOVA_RADIUS_BONUS);
        }

        return nova;
    }

    private void OnAttackCollider(Attack attack, Unit unit)
    {
        var enemyUnit = unit as EnemyUnit;

        if (enemyUnit == null)
        {
            return;
        }
        
        // A Cinderoot hit on an already burning enemy detonates that burn instead of reapplying
        // it; otherwise it adds Burning.
        if (SecondIngredient == HerbType.Cinderoot)
        {
            var existingStatus = enemyUnit.GetStatusEffect<BurningStatusEffect>();
            if (existingStatus != null)
            {
                existingStatus.DetonateBurningExplosion();
            }
            else
            {
                enemyUnit.TryAddStatusEffect(new BurningStatusEffect());
            }
        }
    }


    private void OnUnitHitByNova(Attack attack, Unit unit)
    {
        var enemyUnit = unit as EnemyUnit;
        if (enemyUnit == null)
        {
            return;
        }
        
        if (SecondIngredient == HerbType.Bloodthistle)
        {
            enemyUnit.TryAddStatusEffect(new FearedStatusEffect());
        }

        if (SecondIngredient == HerbType.Mageleaf)
        {
            // Each kill shifts lastTimeUsed one second into the past and then calls ProcAbility.
            // Three kills from one cast shift it by 3 seconds.
            if (unit.Dead)
            {
                lastTimeUsed = lastTimeUsed - ARCANE_NOVA_COOLDOWN_REDUCTION_PER_KILL;
                ProcAbility();
            }
        }
    }
}
