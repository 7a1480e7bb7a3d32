/*
 * Marks a proccing snail basic attack as a Flame Shell by giving it a new animator, clearing its
 * ghost puppy flag and shrinking it. When the attack is destroyed, a stationary flame Bullet is
 * spawned where it was. For five seconds the flame damages every enemy it touches and tries to
 * apply a new Burning effect to each of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameHelperTalent : SpecialShellsTalent
{
    private const float FLAME_SMIDGE_CHANCE = 0.08f;
    /// <summary>
    /// Used as the flame damage only when there is no run manager to read attack damage from.
    /// </summary>
    private const int NORMAL_ATTACK_DAMAGE = 3;
    private const float FLAME_DAMAGE_MULTIPLIER = 1f;
    private const float FLAME_DURATION = 5f;
    private const string ANIMATOR_REFERENCE = "SmidgeFlame";
    private const string FLAME_PREFAB_REFERENCE = "SmallFlame";

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string ReferenceName { get { return "Flame Shells"; } }
    public override string Description
    {
        get
        {
            return "Your Snails have an " + (FLAME_SMIDGE_CHANCE * 100f).ToString() + "% chance to create a flame on death that deals " + flameDamage.ToString() + " " + StringUtility.FormatTextToCalculation(FLAME_DAMAGE_MULTIPLIER.ToString() + "x Helper Damage") + " and applying " + StatusEffectsToDisplay()[0].Name + " to enemies that pass through it";
        }
    }

    protected override string GetLocalizedDescription()
    {
        // The arguments are wrapped in an object array because the format takes four values.
        return string.Format(base.GetLocalizedDescription(), new object[] { FLAME_SMIDGE_CHANCE * 100f, flameDamage, FLAME_DAMAGE_MULTIPLIER, StatusEffectsToDisplay()[0].Name });
    }

    public override float ProcChance { get { return FLAME_SMIDGE_CHANCE; } }

    private int flameDamage
    {
        get
        {
            // With a multiplier of 1, attack damage 7 gives CeilToInt(7) = 7. A fractional result
            // such as 7.2 would round up to 8.
            return runManager == null ? NORMAL_ATTACK_DAMAGE : Mathf.CeilToInt(FLAME_DAMAGE_MULTIPLIER * runManager.CharacterSheet.AttackDamage);
        }
    }

    public GameObject FlamePrefab { get { return resourcesManager.GetAbilityPrefab(FLAME_PREFAB_REFERENCE); } }

    /// <summary>
    /// Burning must stay first because the description reads index 0.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffects = new List<StatusEffect>();
        statusEffects.Add(new BurningStatusEffect());

        return statusEffects;
    }

    public override void OnBasicAttackFired(Attack attack)
    {
        Helper helper = attack as Helper;
        if (helper != null)
        {
            // Only attacks that proc get this listener, so only they leave a flame behind.
            helper.OnAttackDestroyed.AddListener(OnAttackDestroyed);
            helper.SetAnimationController(resourcesManager.GetAnimatorOverrideController(ANIMATOR_REFERENCE));
            helper.IsGhostPuppyBasicAttack = false;
            helper.OverrideOriginalScale(0.75f);
            return;
        }
        Debug.LogError("Trying to proc flame helper talent on non-helper?");
    }

    private void SpawnFire(Attack attack)
    {
        Helper helper = attack as Helper;
        // Destroyed attacks that are not helpers produce no flame, since the travel direction
        // comes from the helper.
        if (helper == null) { return; }

        Bullet bullet = Object.Instantiate(FlamePrefab).AddComponent<Bullet>();
        // A speed of 0.00001 keeps the flame essentially in place along the helper's travel
        // direction. The 10 is passed through to Bullet.Fire unchanged.
        bullet.Fire(helper.TravelDirection, helper.transform.position, 10f, 0.00001f, flameDamage);
        bullet.KnockbackDisabled = true;
        // Max duration limits the flame to FLAME_DURATION, which is 5 seconds.
        bullet.MaxDuration = FLAME_DURATION;
        // Max piercing lets the flame keep hitting enemies for its whole lifetime instead of being
        // used up on the first contact.
        bullet.EnableMaxPiercing();
        // Every enemy the flame touches runs OnAttackHit, which adds Burning on top of the flame's
        // damage.
        bullet.OnAttackCollided.AddListener(OnAttackHit);
    }

    private void OnAttackHit(Attack attack, Unit unit)
    {
        EnemyUnit enemy = unit as EnemyUnit;
        if (enemy == null) { return; }
        enemy.TryAddStatusEffect(new BurningStatusEffect());
    }

    public void OnAttackDestroyed(Attack attack)
    {
        // Unlike the bomb and potion shells, this spawn is not checked against the combat
        // manager's attack or nova caps.
        SpawnFire(attack);
    }
}
