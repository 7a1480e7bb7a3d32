/*
 * Defines a nova that deals 8 base damage in a 6 unit radius, expanding over half a second, using
 * a particle system looked up by name as the nova's object; the NovaAbility base creates and fires
 * it.
 */
using UnityEngine;

public class BlastNovaAbility : NovaAbility
{
    const string PARTICLE_SYSTEM_REFERENCE = "BlastNovaParticles";

    public override string ReferenceName => "Blast Nova";
    public override string Description => "Send out a shockwave, dealing " + Damage + " to all enemies in a small area";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage);
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 30;
    public override int BaseDamage => 8;
    protected override float ExpansionTime => 0.5f;
    protected override float Radius => 6f;

    protected override GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE).gameObject;
    }
}
