/*
 * A special orb talent that adds four orbitals tagged BlazingOrb and attaches a small burning
 * particle effect to each tagged orbital. On hits that qualify it fires a proc and tries to apply
 * Burning to the enemy.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlazingOrbsTalent : SpecialOrbTalent
{
    private const string BLAZING_ORB_TAG = "BlazingOrb";

    public override string ReferenceName => "Blazing Orbs";

    /// <summary>
    /// ProcChance is the base default of 0.5, so the text shows 50%.
    /// </summary>
    public override string Description => $"Create {this.orbCountIncrease} Blazing Orbs that permanently orbit you and have a {this.ProcChance * 100f}% chance to apply {this.StatusEffectsToDisplay()[0].Name}";

    public string OrbParticlesReference => "BurningStatusEffect";

    public override TalentRarity Rarity => TalentRarity.Legendary;

    protected override int orbCountIncrease => 4;

    protected override string SpecialOrbTag => BLAZING_ORB_TAG;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.orbCountIncrease, this.ProcChance * 100f, this.StatusEffectsToDisplay()[0].Name);

    protected override void AddSpecialToEffect(Attack orbital)
    {
        this.resourcesManager = Manager.Get<ResourcesManager>();
        // Gets a particle system by the BurningStatusEffect reference for each tagged orbital and
        // parents it at 0.15 scale with zero local offset, so it moves with the orb.
        var particleSystem = this.resourcesManager.GetParticleSystem(this.OrbParticlesReference, false);
        particleSystem.transform.SetParent(orbital.transform);
        particleSystem.transform.localScale = Vector3.one * 0.15f;
        particleSystem.transform.localPosition = Vector3.zero;
    }

    protected override void OnSpecialOrbHit(Attack attack, EnemyUnit enemy)
    {
        base.OnSpecialOrbHit(attack, enemy);
        enemy.TryAddStatusEffect(new BurningStatusEffect());
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay() => new List<StatusEffect>()
    {
        new BurningStatusEffect(),
    };
}
