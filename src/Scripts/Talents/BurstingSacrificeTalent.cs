/*
 * Legendary helper-death talent that makes Decay critically strike and, on proc, sets off a
 * Decay-applying explosion where the dying helper stands. Equip sets a flag on the character
 * sheet. ProcTalent calls CreateExplosion, which stops when combat limits forbid another attack or
 * nova; otherwise it attaches a Nova component to a particle object and fires it. The nova's
 * damage event sends each enemy it hits to OnEnemyHitByExplosion. Subclasses can override that
 * hook and the particle reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class BurstingSacrificeTalent : HelperDeathTalent
{
    // Fields
    private const float BASE_CRIT_DAMAGE_MULTIPLIER = 2.0f;
    private const float EXPLOSION_RADIUS = 1.0f;
    private const float EXPLOSION_EXPANSION_TIME = 0.5f;



    public override string ReferenceName => "Bursting Sacrifice";
    /// <summary>
    /// runManager can be null when this text is built outside a run, so the crit multiplier falls
    /// back to BASE_CRIT_DAMAGE_MULTIPLIER, which is 2x.
    /// </summary>
    public override string Description => "Helpers have a " + (ProcChance * 100.0f).ToString() + "% chance to explode on death applying " + StatusEffectsToDisplay()[0].Name + ". Your " + StatusEffectsToDisplay()[0].Name + " Critically Strikes (dealing " + (runManager == null ? BASE_CRIT_DAMAGE_MULTIPLIER : runManager.CharacterSheet.CriticalHitDamageMultiplier).ToString() + "x Damage)";
    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);
    public override float BaseProcChance => 0.1f;
    public override TalentRarity Rarity => TalentRarity.Legendary;
    protected virtual string explosionPrefabReference => "ToxicTrapNovaParticles";




    // Methods: Protected
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100.0f, StatusEffectsToDisplay()[0].Name, StatusEffectsToDisplay()[0].Name, runManager == null ? BASE_CRIT_DAMAGE_MULTIPLIER : runManager.CharacterSheet.CriticalHitDamageMultiplier);
    }

	public GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(explosionPrefabReference, true).gameObject;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffects = new List<StatusEffect>();
        statusEffects.Add(new DecayStatusEffect());
        return statusEffects;
    }

    // Methods: Public
    public override void Equip()
    {
        base.Equip();
        runManager.CharacterSheet.DecayCriticallyStrikes = true;
	}

    public override void ProcTalent()
    {
        base.ProcTalent();
        CreateExplosion(mostRecentlyProccingHelper.transform.position);
    }

    private void CreateExplosion(Vector3 position)
    {
        //Dont spawn nova is not possible
        if(!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return;
        }
        if(!combatManager.CanAddMoreNovas())
        {
            return;
        }

        // Every explosion fetches its own particle object and adds a new Nova component to it.
        Nova nova = GetNovaInstance().AddComponent<Nova>();
        nova.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, 0, 1, -1.0f);

        // Every unit the nova damages is passed here, and only EnemyUnit hits go on to receive
        // Decay.
        nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
        nova.KnockbackDisabled = true;
        nova.IsAbility = false; //count as a basic attack for almost all purposes
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        var enemy = unit as EnemyUnit;
        if(enemy != null)
        {
            OnEnemyHitByExplosion(enemy);
		}
        else
		{
            Debug.LogError("Trying to slow a non-enemy?");
		}
    }

    protected virtual void OnEnemyHitByExplosion(EnemyUnit enemy)
    {
        enemy.TryAddStatusEffect(new DecayStatusEffect());
    }
}
