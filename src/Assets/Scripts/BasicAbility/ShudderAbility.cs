/*
 * When cast, spawns a frost nova at each active Gravestone attack. Each nova deals the ability's
 * damage and applies Frostbite to any enemy unit it hits. Damage is 1.5 times the character's
 * attack damage. Each nova first passes a per-frame attack limit and a nova-count limit in the
 * combat manager; a gravestone that hits either limit simply gets no nova.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class ShudderAbility : Ability
{
    private const float HELPER_DAMAGE_MULTIPLIER = 1.5f;
    private const int NORMAL_ATTACK_DAMAGE = 3;

    private const string EXPLOSION_PREFAB_REFERENCE = "FrostTrapNovaParticles";
    private const float EXPLOSION_RADIUS = 1f;
    private const float EXPLOSION_RADIUS_MULTIPLIER = 1.5f;

    private const float EXPLOSION_EXPANSION_TIME = 0.5f;
    public override string ReferenceName { get => "Shudder"; }
    public override string Description => "Create a Frost Nova from each Gravestone you control dealing " + Damage + " "+ StringUtility.FormatTextToCalculation(HELPER_DAMAGE_MULTIPLIER+"x Helper Damage)", true, false)+ " and applying "+StatusEffectsToDisplay()[0].Name+" to all nearby enemies";
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();
        gameplayElementsToDisplay.Add(new GravestonesGameplayElement());
        return gameplayElementsToDisplay;
    }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), Damage, HELPER_DAMAGE_MULTIPLIER, StatusEffectsToDisplay()[0].Name);
	public override int BaseCost => 10;
    public override float BaseCooldown => 20;
    /// <summary>
    /// Outside a run this is RoundToInt(3 × 1.5 = 4.5) = 4, because Unity rounds halves to the even
    /// integer. In a run with AttackDamage 5 it is RoundToInt(7.5) = 8.
    /// </summary>
    public override int BaseDamage => runManager == null ? Mathf.RoundToInt(NORMAL_ATTACK_DAMAGE * HELPER_DAMAGE_MULTIPLIER) : Mathf.RoundToInt(HELPER_DAMAGE_MULTIPLIER * runManager.CharacterSheet.AttackDamage);

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffectsToDisplay = new List<StatusEffect>();
        statusEffectsToDisplay.Add(new FrostbiteStatusEffect());
        return statusEffectsToDisplay;
    }

    public GameObject GetNovaInstance()
    {
        // Fetches a particle system by its reference name. CreateExplosion then adds the Nova
        // component to that object.
        return resourcesManager.GetParticleSystem(EXPLOSION_PREFAB_REFERENCE, true).gameObject;
    }

	protected override void Cast()
    {
        List<Attack> gravestones = combatManager.ActiveAttacksByTag["Gravestone"];

        for (int i = 0; i < gravestones.Count; i++)
        {
            CreateExplosion(gravestones[i].transform.position);
        }
    }

    private void CreateExplosion(Vector3 position)
    {
        // Both guards return without effect, so the loop in Cast simply moves on to the next
        // gravestone.
        if (!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return;
        }

        if (!combatManager.CanAddMoreNovas())
        {
            return;
        }

        Nova nova = GetNovaInstance().AddComponent<Nova>();
        nova.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, Damage, 1, -1f);

        nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);

        // The transform is enlarged by EXPLOSION_RADIUS_MULTIPLIER separately from the radius
        // already passed to Fire.
        nova.transform.localScale *= EXPLOSION_RADIUS_MULTIPLIER;
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        // Only EnemyUnit hits receive Frostbite. Any other unit type is logged as an error and
        // left unchanged.
        EnemyUnit enemyUnit = unit as EnemyUnit;

        if(enemyUnit != null)
        {
            enemyUnit.TryAddStatusEffect(new FrostbiteStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
