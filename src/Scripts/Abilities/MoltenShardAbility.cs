/*
 * Spawns a prism in the chosen direction that makes basic attacks striking it apply Burning. The
 * chain is three listeners deep. The prism listens for attacks striking it, each basic-attack
 * striker gets a damage listener, and that listener adds Burning to any enemy the striker damages.
 * Burning particles are attached to the prism as a visual marker.
 */
using UnityEngine;

public class MoltenShardAbility : DirectionalAbility
{
    public override string ReferenceName { get { return "Molten Shard"; } }

    public override string Description { get { return "Create a Prism that causes Basic Attacks to apply " + StatusEffectsToDisplay()[0].Name; } }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name);

    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 15; } }
    public override bool HasMomentum => true;

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        System.Collections.Generic.List<GameplayElement> gameplayElements = new System.Collections.Generic.List<GameplayElement>();
        gameplayElements.Add(new PrismGameplayElement());
        return gameplayElements;
    }

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay()
    {
        System.Collections.Generic.List<StatusEffect> statusEffects = new System.Collections.Generic.List<StatusEffect>();
        statusEffects.Add(new BurningStatusEffect());
        return statusEffects;
    }

    public string OrbParticlesReference => "BurningStatusEffect";

    protected override void OnUsed(Direction direction)
    {
        Attack prism = NinjaClass.SpawnPrismAtDirectionalOffset(direction);
        // Spawning can yield no prism, in which case nothing is attached or hooked.
        if (prism == null)
            return;

        ParticleSystem enhancementParticles = resourcesManager.GetParticleSystem(OrbParticlesReference, false);
        // Parented at the prism's origin with unit scale, so the particles move with the prism.
        enhancementParticles.transform.SetParent(prism.transform);
        enhancementParticles.transform.localScale = Vector3.one * 1f;
        enhancementParticles.transform.localPosition = Vector3.zero;

        prism.OnAttackStruck.AddListener(OnPrismStruck);
    }

    private void OnPrismStruck(Attack prism, Attack striker)
    {
        // Only basic attacks gain the effect; ability and talent attacks striking the prism are
        // left alone.
        if (striker.IsBasicAttack == false)
            return;

        striker.OnUnitDamaged.AddListener(OnEnhancedAttackDamagedUnit);
    }

    private void OnEnhancedAttackDamagedUnit(Attack attack, Unit unit)
    {
        // Non-enemy units damaged by an enhanced attack are ignored.
        EnemyUnit enemy = unit as EnemyUnit;
        if (enemy == null)
            return;

        enemy.TryAddStatusEffect(new BurningStatusEffect());
    }
}
