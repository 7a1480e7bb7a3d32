/*
 * Configures a SigilTalent whose runes use the ForbiddenRune prefab and VortechTrapNovaParticles
 * explosions, need a base of 10 kills and deal 0 damage. The status effect the explosions add
 * depends on the game mode: Shrink in Standard mode and Shred in any other. OnEnemyHitByExplosion
 * applies it after the base handling.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SecretSigilTalent : SigilTalent
{
    public override string ReferenceName
    {
        get { return "Secret Sigil"; }
    }

    public override string Description
    {
        get { return "Killing " + EffectiveEnemyKillRequirement.ToString() + " enemies creates a Forbidden " + GameplayElementsToDisplay()[0].Name + " that explodes " + ExplosionsPerRune.ToString() + " times applying " + StatusEffectsToDisplay()[0].Name; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    protected override int baseEnemyKillRequirement => 10;

    protected override string runePrefabReference => "ForbiddenRune";
    protected override string explosionPrefabReference => "VortechTrapNovaParticles";
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(WhackARuneChallenge);
    /// <summary>
    /// With damage at 0, the status effect added below is what each explosion hit contributes from
    /// this talent.
    /// </summary>
    protected override int damage => 0;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // With no run manager the text defaults to Shrink, matching Standard mode; the hit code
        // below reads GameMode directly.
        if (runManager == null || runManager.GameMode == GameMode.Standard)
        {
            List<StatusEffect> status_effects = new List<StatusEffect>();
            status_effects.Add(new ShrinkStatusEffect());
            return status_effects;
        }
        else
        {
            List<StatusEffect> status_effects = new List<StatusEffect>();
            status_effects.Add(new ShredStatusEffect());
            return status_effects;
        }
    }

    protected override string GetLocalizedDescription()
    {
        // Placeholder order is kill requirement, element name, explosions per rune, then status
        // effect name.
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillRequirement, GameplayElementsToDisplay()[0].Name, ExplosionsPerRune, StatusEffectsToDisplay()[0].Name);
    }

    protected override void OnEnemyHitByExplosion(EnemyUnit enemy)
    {
        // Base handling runs before the status effect is added.
        base.OnEnemyHitByExplosion(enemy);

        if (runManager.GameMode == GameMode.Standard)
        {
            enemy.TryAddStatusEffect(new ShrinkStatusEffect());
        }
        else
        {
            enemy.TryAddStatusEffect(new ShredStatusEffect());
        }
    }
}
