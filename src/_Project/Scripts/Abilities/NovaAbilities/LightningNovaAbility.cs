/*
 * Defines a nova with a cast time that deals 5 base damage in a 4 unit radius, expanding over half
 * a second, and applies Shocked to each enemy it damages through a listener attached to the nova's
 * damage event in CreateNova.
 */
using UnityEngine;

public class LightningNovaAbility : NovaAbility
{
    const string PARTICLE_SYSTEM_REFERENCE = "LightningNovaParticles";

    public override bool HasCastTime => true;
    public override string ReferenceName => "Lightning Nova";
    public override string Description => "Send out a Lightning Nova dealing " + Damage + " damage and applying " + StatusEffectsToDisplay()[0].Name + " to all enemies in a small area";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage, StatusEffectsToDisplay()[0].Name);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 30;

    /// <summary>
    /// Returns a new list holding one Shocked effect on every call, listed for display with this
    /// ability.
    /// </summary>
    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> returnValue = new System.Collections.Generic.List<StatusEffect>();
        returnValue.Add(new ShockedStatusEffect());

        return returnValue;
    }

    public override int BaseDamage => 5;
    protected override float Radius => 4f;
    protected override float ExpansionTime => 0.5f;

    protected override GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE).gameObject;
    }

    protected override Nova CreateNova()
    {
        Nova nova = base.CreateNova();

        if (nova == null)
        {
            return null;
        }

        nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
        return nova;
    }

    /// <summary>
    /// Runs once per unit the nova damages; enemies each receive a new Shocked instance, while any
    /// other unit type only produces an error log.
    /// </summary>
    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        if (unit is EnemyUnit enemyUnit)
        {
            enemyUnit.TryAddStatusEffect(new ShockedStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
