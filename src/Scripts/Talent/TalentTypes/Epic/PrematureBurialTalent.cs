/*
 * Spawns one gravestone at the start of each night and attaches a repeating fly spawner to every
 * gravestone attack. On Equip it subscribes to attack-fired events and also processes gravestones
 * already listed under the "Gravestone" tag, so gravestones placed before the talent was learned
 * get flies too. Each gravestone gets a FireProjectileEventResponder that, on a repeating delay of
 * 20 seconds scaled by cooldown reduction, has a 50% chance to fire a fly helper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class PrematureBurialTalent : Talent {
    /// <summary>
    /// Base number of seconds between fly attempts, before cooldown reduction.
    /// </summary>
    public float BASE_TIME_BETWEEN_FLIES = 20f;
    const string FLY_HELPER_REFERENCE = "FlyHelper";
    const string REQUIRED_ATTACK_TAG = "Gravestone";
    const int GRAVESTONES_TO_SPAWN = 1;
    const float ACTIVATION_CHANCE = .5f;
    public override string ReferenceName => "Premature Burial";
    public override string Description => "Spawn a Gravestone at the start of each night. " +
        "Gravestones each have a " + (ACTIVATION_CHANCE * 100f).ToString() + "% chance create a fly every " +
        effectiveTimeBetweenFlies.ToString("0.0") + " seconds (Reduced by Cooldown Reduction)\n\nGravestones apply " + StatusEffectsToDisplay()[0].Name + " when hit";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();

        toReturn.Add(new GravestonesGameplayElement());

        return toReturn;
    }

    float timeBetweenFlies => BASE_TIME_BETWEEN_FLIES;
    float effectiveTimeBetweenFlies
    {
        get
        {
            if(runManager != null)
            {
                // Scales the base delay by the cooldown ratio: a ratio of 0.8 gives 20 × 0.8 =
                // 16.0 seconds. Without a run manager, the unscaled 20 is returned.
                float cooldownRatio = runManager.CharacterSheet.GetCooldownRatio();
                return timeBetweenFlies * cooldownRatio;
            }
            return BASE_TIME_BETWEEN_FLIES;
        }
    }

    protected override string GetLocalizedDescription()
    {
        // {0} is the chance shown as 50, {1} is the delay to one decimal place, and {2} is the
        // Decay name.
        return string.Format(base.GetLocalizedDescription(), (ACTIVATION_CHANCE * 100f), effectiveTimeBetweenFlies.ToString("0.0"), StatusEffectsToDisplay()[0].Name);
    }

    public override void Equip()
    {
        combatManager.OnAttackFired.AddListener(OnAttackFired);

        // The ContainsKey guard avoids a KeyNotFoundException when no gravestone attacks are
        // active yet.
        if(combatManager.ActiveAttacksByTag.ContainsKey(REQUIRED_ATTACK_TAG))
        {
            List<Attack> tagged = combatManager.ActiveAttacksByTag[REQUIRED_ATTACK_TAG];

            for(int i=0; i<tagged.Count; i++)
            {
                ApplyToGravestone(tagged[i]);
            }
        }

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new DecayStatusEffect());

        return toReturn;
    }

    void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if(level_phase == LevelPhase.NightInProgress)
        {
            SummonerClass.SpawnGravestonesInSequence(GRAVESTONES_TO_SPAWN);
        }
    }

    public override void Unequip()
    {
        combatManager.OnAttackFired.RemoveListener(OnAttackFired);
    }

    void OnAttackFired(Attack attack)
    {
        if (attack.Tags.Contains(REQUIRED_ATTACK_TAG))
        {
            ApplyToGravestone(attack);
        }
    }

    public void ApplyToGravestone(Attack gravestone)
    {
        // Each gravestone that gets a responder counts as one proc, whether it came from Equip or
        // from a fire event.
        base.ProcTalent();

        // A new component is added on every call, so a gravestone passed in twice would carry two
        // spawners.
        FireProjectileEventResponder fpr = gravestone.gameObject.AddComponent<FireProjectileEventResponder>();
        fpr.TargetEventType = AttackEventType.Delay;
        fpr.Repeat = true;
        fpr.FirstEventIsInstant = true;
        // The unscaled base delay is passed in, and scaling is left to the responder through
        // ModifiedByCooldownReduction.
        fpr.BaseDelay = timeBetweenFlies;
        fpr.BonusHits = 0;
        fpr.ModifiedByCooldownReduction = true;
        fpr.SpawnsHelpers = true;
        fpr.ActivationChance = ACTIVATION_CHANCE;
        fpr.SizeOverride = .8f;
        fpr.Execution = new FireProjectileExecution()
        {
            BonusHits = 0,
            ProjectilePrefab = resourcesManager.GetHelperPrefab(FLY_HELPER_REFERENCE).gameObject,
            ProjectileBobSpeed = .25f,
            ProjectileSpeed = 1.5f,
            ProjectileBobOffset = .025f,
            Damage = 5,
            RotateToDirection = false,
        }; 
    }
}
