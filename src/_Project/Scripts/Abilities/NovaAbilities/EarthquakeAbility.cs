/*
 * Defines a damage-free nova that turns off the nova's own knockback and instead pushes each hit
 * enemy back 1.5 units itself, applying Wounded once that push finishes. The description names the
 * first entry from GetStatusEffectsToDisplay, which always returns exactly one Wounded effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EarthquakeAbility : NovaAbility
{
    const float KNOCKBACK_DISTANCE = 1.5f;
    const string PARTICLE_SYSTEM_REFERENCE = "EarthquakeParticles";

    public override string ReferenceName => "Earthquake";
    public override string Description => "Shake the earth, knocking back all surrounding enemies and appling " + GetStatusEffectsToDisplay()[0].Name + " to them";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GetStatusEffectsToDisplay()[0].Name);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 20;
    public override int BaseDamage => 0;
    protected override float ExpansionTime => 0.5f;
    protected override float Radius => 6f;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> returnValue = new List<StatusEffect>();
        returnValue.Add(new WoundedStatusEffect());

        return returnValue;
    }

    protected override GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE).gameObject;
    }

    protected override Nova CreateNova()
    {
        Nova nova = base.CreateNova();

        if(nova == null)
        {
            return null;
        }

        // The nova's built-in knockback is switched off so that the listener below is the only
        // source of knockback for enemies it hits.
        nova.KnockbackDisabled = true;
        nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
        return nova;
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        if (unit is EnemyUnit enemy)
        {
            // Wounded is added in the knockback callback, so it lands after the push rather than
            // at the moment of the hit; each enemy gets its own new effect instance.
            enemy.Knockback(KNOCKBACK_DISTANCE, () =>
            {
                enemy.TryAddStatusEffect(new WoundedStatusEffect());
            });
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
