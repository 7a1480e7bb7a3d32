/*
 * Adds three orbiting orbs, tagged GlacialOrb, that apply Frostbite to enemies. The
 * SpecialOrbTalent base handles the orbs themselves. This class attaches a frostbite particle
 * system to each orb in AddSpecialToEffect. It applies a new FrostbiteStatusEffect to the struck
 * enemy in OnSpecialOrbHit. It also supplies Frostbite as the single status effect whose name the
 * descriptions show.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlacialOrbsTalent : SpecialOrbTalent
{
    public override string ReferenceName => "Frosty Orbs";
    public override string Description => "Create " + orbCountIncrease.ToString() + " Glacial Orbs that orbit you and have a " + (ProcChance * 100f).ToString() + "% chance to apply " + StatusEffectsToDisplay()[0].Name;
    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

    public string OrbParticlesReference => "FrostbiteStatusEffect";
    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override int orbCountIncrease => 3;
    protected override string SpecialOrbTag => "GlacialOrb";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), orbCountIncrease, ProcChance * 100f, StatusEffectsToDisplay()[0].Name);
    }

    protected override void AddSpecialToEffect(Attack orbital)
    {
        resourcesManager = Manager.Get<ResourcesManager>();
        // The particle system is looked up under OrbParticlesReference. It is then parented to the
        // orb at half size and raised 0.05 units, so it moves with the orb.
        ParticleSystem particle_system = resourcesManager.GetParticleSystem(OrbParticlesReference, false);
        particle_system.transform.SetParent(orbital.transform);
        particle_system.transform.localScale = Vector3.one * 0.5f;
        particle_system.transform.localPosition = Vector3.up * 0.05f;
    }

    protected override void OnSpecialOrbHit(Attack attack, EnemyUnit enemy)
    {
        base.OnSpecialOrbHit(attack, enemy);

        // A hit with no enemy still runs the base handling but applies no effect.
        if (enemy != null)
        {
            enemy.TryAddStatusEffect(new FrostbiteStatusEffect());
        }
    }

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // A fresh list holding exactly one Frostbite effect, which is why the description strings
        // can index element 0.
        List<StatusEffect> status_effects = new List<StatusEffect>();
        status_effects.Add(new FrostbiteStatusEffect());
        return status_effects;
    }
}
