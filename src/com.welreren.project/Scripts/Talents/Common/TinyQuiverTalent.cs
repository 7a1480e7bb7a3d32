/*
 * On a qualifying basic-attack hit, applies Shrink to the most recently hit enemy in Standard mode
 * and Shred in any other mode. The displayed status effect follows the same choice, so the text
 * matches the effect. The proc chance is 5% plus the character sheet's quiver bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class TinyQuiverTalent : OnBasicAttackHitTalent
{
    private const float BONUS_ATTACK_CHANCE = 0.05f;
    public override TalentRarity Rarity => TalentRarity.Epic;

	public override string ReferenceName => "Tiny Quiver";
	/// <summary>
	/// Indexing [0] relies on GetStatusEffectsToDisplay returning a list with exactly one effect.
	/// </summary>
	public override string Description => $"Your attacks have a {ProcChance * 100f}% chance to apply {StatusEffectsToDisplay()[0].Name}";
	public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

    public override float ProcChance
    {
        get
        {
            if (runManager != null)
                return BONUS_ATTACK_CHANCE + runManager.CharacterSheet.QuiverProcChanceIncrease;
            else
                return BONUS_ATTACK_CHANCE;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f, StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // With no run loaded, runManager is null, so the tooltip falls back to the Standard-mode
        // effect.
        if(runManager == null || runManager.GameMode == GameMode.Standard)
        {
            List<StatusEffect> temp = new List<StatusEffect>();
            temp.Add(new ShrinkStatusEffect());
            return temp;
        }
        else
        {
            List<StatusEffect> temp = new List<StatusEffect>();
            temp.Add(new ShredStatusEffect());
            return temp;
        }
    }

    public override void OnBasicAttackHit(Attack attack)
    {
        // A fresh status effect is built for each hit. This branch must stay in step with
        // GetStatusEffectsToDisplay.
        if (runManager.GameMode == GameMode.Standard)
        {
            attack.MostRecentEnemyHit.TryAddStatusEffect(new ShrinkStatusEffect());
        }
        else
        {
            attack.MostRecentEnemyHit.TryAddStatusEffect(new ShredStatusEffect());
        }
    }
}
