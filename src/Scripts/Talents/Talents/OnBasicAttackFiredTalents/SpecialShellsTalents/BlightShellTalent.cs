/*
 * Turns a proccing snail basic attack into a Blight Shell: it gets a new animator, loses its ghost
 * puppy flag and is shrunk to 0.75 scale. A hit listener is added that tries to apply a new Decay
 * effect to each enemy it touches.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlightShellTalent : SpecialShellsTalent
{
    private const float BLIGHT_SMIDGE_CHANCE = 0.08f;
    private const string ANIMATOR_REFERENCE = "SmidgeDecay";

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string ReferenceName { get { return "Blight Shells"; } }
    public override string Description
    {
        get
        {
            return "Your Snails have a " + (BLIGHT_SMIDGE_CHANCE * 100f).ToString() + "% chance to have a Blight Shell that applies " + StatusEffectsToDisplay()[0].Name + " on hit";
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);
        }
    }

    public override float ProcChance { get { return BLIGHT_SMIDGE_CHANCE; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BLIGHT_SMIDGE_CHANCE * 100f, StatusEffectsToDisplay()[0].Name);
    }

    /// <summary>
    /// A fresh list is built on every call. The description and Enhancement text read the first
    /// entry, so Decay must stay at index 0.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffects = new List<StatusEffect>();
        statusEffects.Add(new DecayStatusEffect());

        return statusEffects;
    }

    public override void OnBasicAttackFired(Attack attack)
    {
        Helper helper = attack as Helper;
        if (helper != null)
        {
            // The listener is added to this particular attack, so only attacks that proc run
            // OnAttackHit.
            helper.OnAttackCollided.AddListener(OnAttackHit);
            helper.SetAnimationController(resourcesManager.GetAnimatorOverrideController(ANIMATOR_REFERENCE));
            helper.IsGhostPuppyBasicAttack = false;
            // 0.75 is passed as an override of the helper's original scale.
            helper.OverrideOriginalScale(0.75f);
            return;
        }
        Debug.LogError("Trying to proc bomb helper talent on non-helper?");
    }

    /// <summary>
    /// Hits on anything other than an enemy are ignored. Each hit creates its own Decay instance,
    /// and TryAddStatusEffect decides whether it is applied.
    /// </summary>
    public void OnAttackHit(Attack attack, Unit unit)
    {
        EnemyUnit enemy = unit as EnemyUnit;
        if (enemy == null) { return; }
        enemy.TryAddStatusEffect(new DecayStatusEffect());
    }
}
