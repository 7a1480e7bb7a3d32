/*
 * Adds two effects on Equip. At the start of each night it spawns one gravestone, and whenever an
 * attack tagged "Gravestone" hits an enemy it creates an explosion nova at that attack's position.
 * The explosion damage is 5 plus the character sheet's bonus damage on ability helpers, and the
 * description shows the same value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DeathriteTalent : Talent
{
    int BASE_EXPLOSION_DAMAGE = 5;
    const float EXPLOSION_RADIUS = 1f;
    const float EXPLOSION_EXPANSION_TIME = .25f;
    const int GRAVESTONES_TO_SPAWN = 1;
    const string REQUIRED_TAG = "Gravestone";
    const string EXPLOSION_PREFAB_REFERENCE = "Explosion";

    public override string ReferenceName => "Deathrite";
    public override string Description => "Spawn a Gravestone at the start of each night. " +
        "Your Gravestones explode when hit dealing " + explosionDamage.ToString() + " Helper Damage (" + explosionDamage.ToString() + ") to " +
        "all surrounding enemies\n\nGravestones apply " + StatusEffectsToDisplay()[0].Name + " when hit";

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();

        toReturn.Add(new GravestonesGameplayElement());

        return toReturn;
    }

    public override TalentRarity Rarity => TalentRarity.Epic;

    /// <summary>
    /// Falls back to the base 5 when runManager is null; with a helper damage bonus of 3 it yields
    /// 8.
    /// </summary>
    int explosionDamage
    {
        get
        {
            if(runManager != null)
            {
                return BASE_EXPLOSION_DAMAGE + runManager.CharacterSheet.BonusDamageOnAbilityHelpers;
            }
            return BASE_EXPLOSION_DAMAGE;
        }
    }
    public GameObject ExplosionPrefab => resourcesManager.GetAbilityPrefab(EXPLOSION_PREFAB_REFERENCE);

    protected override string GetLocalizedDescription()
    {
        // Template slots: {0} and {1} both take the explosion damage, and {2} takes the first
        // displayed status effect's name.
        return string.Format(base.GetLocalizedDescription(), explosionDamage, explosionDamage.ToString(), StatusEffectsToDisplay()[0].Name);
    }

    public override void Equip()
    {
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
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
        // Only the NightInProgress phase triggers a spawn, once for each entry into that phase.
        if(level_phase == LevelPhase.NightInProgress)
        {
            SummonerClass.SpawnGravestonesInSequence(GRAVESTONES_TO_SPAWN);
        }
    }
    public override void Unequip()
    {
        combatManager.OnAttackHitEnemy.RemoveListener(OnAttackHitEnemy);
    }

    void OnAttackHitEnemy(Attack attack, Unit enemy)
    {
        // The per-frame attack limit and the nova limit are both checked first; if either limit is
        // reached, the hit produces no explosion and no proc.
        if (!CombatManager.CanAddMoreAttacksThisFrame) return;
        if (!combatManager.CanAddMoreNovas()) return;
        if (attack.Tags.Contains(REQUIRED_TAG))
        {
            GameObject novaObject = Object.Instantiate(ExplosionPrefab);
            Nova nova = novaObject.AddComponent<Nova>();
            // The nova is centred on the gravestone attack, not on the enemy that was hit, and has
            // radius 1 and a 0.25 second expansion.
            nova.Fire(attack.transform.position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, explosionDamage, 1);

            // base.ProcTalent is called here, so only explosions that were actually fired count as
            // procs.
            base.ProcTalent();
        }
    }
}
