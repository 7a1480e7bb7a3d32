/*
 * Reskins a snail basic attack as a smaller Spiked Shell, with the SpecialShellsTalent base
 * choosing shells at the 10% ProcChance. Each collision of a converted shell with an enemy unit
 * tries to apply a new Wounded effect. It hooks collisions rather than destruction, so every enemy
 * the shell collides with gets an attempt.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpikeShellsTalent : SpecialShellsTalent
{
    const float SPIKED_SMIDGE_CHANCE = 0.1f;
    private const string ANIMATOR_REFERENCE = "SmidgeSpike";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override string ReferenceName => "Spike Shells";

    public override string Description => $"Your Snails have a {SPIKED_SMIDGE_CHANCE * 100}% chance to have a Spiked Shell that applies on {StatusEffectsToDisplay()[0].Name} on hit";

    /// <summary>
    /// The base enhancement template gets the first displayed status effect's name, which is
    /// Wounded.
    /// </summary>
    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

    public override float ProcChance => SPIKED_SMIDGE_CHANCE;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), SPIKED_SMIDGE_CHANCE * 100, StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();

        effects.Add(new WoundedStatusEffect());

        return effects;
    }

    public override void OnBasicAttackFired(Attack attack)
    {
        if (attack is Helper helper)
        {
            // Registered on the converted shell only, so ordinary basic attacks never apply
            // Wounded.
            helper.OnAttackCollided.AddListener(OnAttackHit);
            helper.SetAnimationController(resourcesManager.GetAnimatorOverrideController(ANIMATOR_REFERENCE));
            helper.IsGhostPuppyBasicAttack = false;
            helper.OverrideOriginalScale(0.75f);
        }
        else
        {
            Debug.LogError("Trying to proc bomb helper talent on non-helper?");
        }
    }

    public void OnAttackHit(Attack attack, Unit unit)
    {
        // Collisions with anything that is not an EnemyUnit are ignored.
        if (!(unit is EnemyUnit enemy))
        {
            return;
        }

        // A fresh effect instance is made per hit, and TryAddStatusEffect decides whether it is
        // accepted.
        enemy.TryAddStatusEffect(new WoundedStatusEffect());
    }
}
