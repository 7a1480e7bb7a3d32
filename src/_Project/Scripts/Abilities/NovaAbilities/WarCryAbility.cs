/*
 * Defines a damage-free nova in a 6 unit radius, expanding over half a second, that applies Feared
 * to each enemy it hits. The listener added in CreateNova gives every damaged enemy its own new
 * Feared instance; non-enemy units only produce an error log.
 */
using UnityEngine;

public class WarCryAbility : NovaAbility
{
    const string PARTICLE_SYSTEM_REFERENCE = "WarCryParticles";

    public override string ReferenceName => "War Cry";
    /// <summary>
    /// Index 0 exists because GetStatusEffectsToDisplay always returns a list with exactly one
    /// Feared entry.
    /// </summary>
    public override string Description => "Send out an ear piercing battle shout that applies " + GetStatusEffectsToDisplay()[0].Name + " to all nearby enemies";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GetStatusEffectsToDisplay()[0].Name);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 30;
    public override int BaseDamage => 0;
    protected override float ExpansionTime => 0.5f;
    protected override float Radius => 6f;

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> returnValue = new System.Collections.Generic.List<StatusEffect>();
        returnValue.Add(new FearedStatusEffect());

        return returnValue;
    }

    protected override GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE).gameObject;
    }

    protected override Nova CreateNova()
    {
        // A null result from the base, caused by the frame or nova limit, is passed straight back
        // so Cast fires nothing.
        Nova nova = base.CreateNova();

        if (nova == null)
        {
            return null;
        }

        nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
        return nova;
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        if (unit is EnemyUnit enemyUnit)
        {
            enemyUnit.TryAddStatusEffect(new FearedStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
