/*
 * Epic talent that, at the start of each night, spawns a prism in a random direction with poison
 * particles attached. A basic attack that strikes the prism gets a damage listener. From then on,
 * every enemy that attack damages is offered a new Poisoned status.
 */
using UnityEngine;

public class ToxicShardTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Toxic Shard";
        }
    }

    public override string Description
    {
        get
        {
            // Poisoned is listed only to supply its name to the descriptions.
            return "At the start of each Night create a Prism that causes Basic Attacks to apply " + StatusEffectsToDisplay()[0].Name;
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> status_effects = new System.Collections.Generic.List<StatusEffect>();
        status_effects.Add(new PoisonedStatusEffect());
        return status_effects;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name);
    }

    public override void Equip()
    {
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    public override void Unequip()
    {
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        // Only the NightInProgress phase spawns a prism.
        if (level_phase != LevelPhase.NightInProgress)
            return;
        ProcTalent();
    }

    public string OrbParticlesReference
    {
        get
        {
            string output = "PoisonedStatusEffect";
            return output;
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // The prism is spawned first so the strike listener and particles can attach to it.
        Attack prism = NinjaClass.SpawnPrismInRandomDirection();
        prism.OnAttackStruck.AddListener(OnPrismStruck);
        ParticleSystem particles = resourcesManager.GetParticleSystem(OrbParticlesReference, false);
        // The particles are parented to the prism and centred on it at unit scale.
        particles.transform.SetParent(prism.transform);
        particles.transform.localScale = Vector3.one * 1;
        particles.transform.localPosition = Vector3.zero;
    }

    private void OnPrismStruck(Attack prism, Attack striker)
    {
        // Only basic attacks are enhanced by the prism.
        if (!striker.IsBasicAttack)
            return;
        // The listener stays on the striking attack, so every later unit it damages is checked.
        striker.OnUnitDamaged.AddListener(OnEnhancedAttackDamagedUnit);
    }

    private void OnEnhancedAttackDamagedUnit(Attack attack, Unit unit)
    {
        EnemyUnit enemy = unit as EnemyUnit;
        // Damaged units that are not enemies are skipped.
        if (enemy == null)
            return;
        // Each hit offers a fresh Poisoned instance. TryAddStatusEffect decides whether it
        // applies.
        enemy.TryAddStatusEffect(new PoisonedStatusEffect());
    }
}
