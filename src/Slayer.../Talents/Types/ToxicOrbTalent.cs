/*
 * Adds one orb through the SpecialOrbTalent base. The orb carries decay particles and applies
 * Decay to an enemy whenever the base reports an orb hit. AddSpecialToEffect fetches a particle
 * system by the DecayStatusEffect reference and parents it to the orb, so the particles follow it.
 * The displayed chance is the base's ProcChance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToxicOrbTalent : SpecialOrbTalent
{
    private const string TOXIC_ORB_TAG = "ToxicOrb";
    public override string ReferenceName => "Toxic Orb";
    public override string Description => $"Create a Toxic Orb that permanently orbits you and has a {(ProcChance * 100f)}% chance to apply {StatusEffectsToDisplay()[0].Name}";
    public string OrbParticlesReference => "DecayStatusEffect";
    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override int orbCountIncrease => 1;
    protected override string SpecialOrbTag => TOXIC_ORB_TAG;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f, StatusEffectsToDisplay()[0].Name);
    }

    protected override void AddSpecialToEffect(Attack orbital)
    {
        // The ResourcesManager is fetched from Manager.Get into the shared resourcesManager field
        // before the particle lookup.
        resourcesManager = Manager.Get<ResourcesManager>();
        var particles = resourcesManager.GetParticleSystem(OrbParticlesReference);
        particles.transform.SetParent(orbital.transform);
        // The particles are set to half scale and centred on the orb. localPosition is set after
        // parenting, so it is relative to the orb.
        particles.transform.localScale = Vector3.one * 0.5f;
        particles.transform.localPosition = Vector3.zero;
    }

    protected override void OnSpecialOrbHit(Attack attack, EnemyUnit enemy)
    {
        base.OnSpecialOrbHit(attack, enemy);
        enemy.TryAddStatusEffect(new DecayStatusEffect());
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var effects = new List<StatusEffect>();
        effects.Add(new DecayStatusEffect());
        return effects;
    }
}
