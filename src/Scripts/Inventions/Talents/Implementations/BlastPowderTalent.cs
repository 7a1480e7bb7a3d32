/*
 * Quiver talent that, on a proc'd basic attack hit, spawns a small explosion nova at the attack's
 * position that damages surrounding enemies for half the attack's damage. Its chance is 10% plus
 * the shared quiver bonus.
 */
using UnityEngine;

public class BlastPowderTalent : OnBasicAttackHitTalent
{
    private const float EXPLOSION_CHANCE = 0.1f;
    private const float DAMAGE_RATIO = 0.5f;
    private const float EXPLOSION_RADIUS = 0.5f;
    private const float EXPLOSION_EXPANSION_TIME = 0.25f;
    private const string EXPLOSION_PREFAB_REFERENCE = "ExplosionSmall";

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Blast Quiver";
        }
    }
    public override string Description
    {
        get
        {
            return "Your basic attacks have a " + ProcChance * 100f + "% chance to explode dealing " + DAMAGE_RATIO * 100f + "% of your Attack Damage to surrounding enemies";
        }
    }

    public override float ProcChance
    {
        get
        {
            // With no runManager the bonus is treated as 0; with a 0.02 bonus the chance is 0.12,
            // shown as 12%.
            return EXPLOSION_CHANCE + (runManager == null ? 0f : runManager.CharacterSheet.QuiverProcChanceIncrease);
        }
    }

    public GameObject ExplosionPrefab
    {
        get
        {
            // The prefab is looked up from resourcesManager on each access.
            return resourcesManager.GetAbilityPrefab(EXPLOSION_PREFAB_REFERENCE);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f, DAMAGE_RATIO * 100f);
    }

    public override void OnBasicAttackHit(Attack attack)
    {
        // Both caps are checked before instantiating; if either is reached no explosion spawns,
        // though the base class still runs ProcTalent afterward.
        if(!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return;
        }

        if (!combatManager.CanAddMoreNovas())
        {
            return;
        }

        Nova nova = GameObject.Instantiate(ExplosionPrefab).AddComponent<Nova>();
        nova.SetDrawOnTopParticle();
        // Example: an attack with Damage 5 makes the nova deal ceil(2.5) = 3.
        nova.Fire(attack.transform.position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, Mathf.CeilToInt(attack.Damage * DAMAGE_RATIO), 1, -1);
    }
}
