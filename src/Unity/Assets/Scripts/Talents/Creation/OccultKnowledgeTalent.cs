/*
 * Epic level-up talent that fires an elemental nova at the player's position, and any enemy the
 * nova collides with gets a random negative status effect. ProcTalent checks three things in turn:
 * a 0.5 second cooldown, the per-frame attack limit and the nova limit. If all pass, it records
 * the time, runs the base proc, then adds a new Nova component to a particle object and fires it.
 * The radius is 4, or 4.8 when the character sheet has Nuclear Option.
 */
using UnityEngine;

public class OccultKnowledgeTalent : OnLevelUpTalent
{
    private const float INTERNAL_COOLDOWN = 0.5f;

    private const float BASE_RADIUS = 4f;

    private const string PARTICLE_SYSTEM_REFERENCE = "OccultNovaParticles";
    /// <summary>
    /// Static, so the cooldown is shared by every instance of this talent. Starting at -1 means the
    /// first check always passes, because Time.time + 1 is at least 0.5.
    /// </summary>
    private static float lastProcTime = -1f;

    public override string ReferenceName => "Occult Knowledge";
    public override string Description => "On Level Up you you unleash an Elemental Nova that applies a random Status Effect to nearby enemies\n\n(Can Activate a maximum of once every " + INTERNAL_COOLDOWN + " seconds)";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), INTERNAL_COOLDOWN);

    protected float Radius
    {
        get
        {
            // The null check lets Radius be read before a run manager exists, in which case the
            // base radius of 4 is used.
            if (runManager != null && runManager.CharacterSheet.HasNuclearOption)
            {
                return BASE_RADIUS * 1.2f;
            }

            return BASE_RADIUS;
        }
    }

    protected float ExpansionTime => 0.5f;

    public override void ProcTalent()
    {
        if (Time.time - lastProcTime < INTERNAL_COOLDOWN)
        {
            return;
        }

        if (!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return;
        }

        if (!combatManager.CanAddMoreNovas())
        {
            return;
        }

        // The time is recorded only after all three gates pass, so a blocked proc does not start
        // the cooldown.
        lastProcTime = Time.time;

        base.ProcTalent();

        CreateNova().Fire(playerUnit.transform.position, Radius, ExpansionTime, 0, 1);
    }
    
    protected GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE, true).gameObject;
    }

    protected virtual Nova CreateNova()
    {
        GameObject nova_go = GetNovaInstance();
        nova_go.transform.position = playerUnit.transform.position;

        // Each nova gets a fresh Nova component with IsAbility false, and OnAttackHit is attached
        // as its collision listener.
        Nova nova_script = nova_go.gameObject.AddComponent<Nova>();
        nova_script.IsAbility = false;
        nova_script.OnAttackCollided.AddListener(OnAttackHit);
        return nova_script;
    }

    private void OnAttackHit(Attack attack, Unit unit)
    {
        EnemyUnit enemy_unit = unit as EnemyUnit;

        // Units that are not EnemyUnit are skipped, so only enemies receive a status effect.
        if(enemy_unit == null) 
        { 
            return; 
        }

        enemy_unit.TryAddStatusEffect(StatusEffect.GetRandomNegativeStatusEffect());
    }
}
