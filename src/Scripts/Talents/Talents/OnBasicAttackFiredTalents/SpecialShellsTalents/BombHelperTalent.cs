/*
 * Marks a proccing snail basic attack as a Bomb Shell by swapping its animator, clearing its ghost
 * puppy flag and shrinking it. When that attack is destroyed, a damaging Nova is spawned at its
 * position, subject to the combat manager's per-frame and nova caps.
 */
using UnityEngine;

public class BombHelperTalent : SpecialShellsTalent
{
    private const float BOMB_SMIDGE_CHANCE = 0.08f;
    private const int BASE_EXPLOSION_DAMAGE = 5;
    private const float EXPLOSION_RADIUS = 1f;
    private const float EXPLOSION_EXPANSION_TIME = 0.25f;
    private const string EXPLOSION_PREFAB_REFERENCE = "Explosion";
    private const string ANIMATOR_REFERENCE = "SmidgeBomb";

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string ReferenceName { get { return "Bomb Shells"; } }
    public override string Description
    {
        get
        {
            return "Your Snails have a " + (BOMB_SMIDGE_CHANCE * 100f).ToString() + "% chance to have a Bomb Shell that explodes on death dealing " + explosionDamage.ToString() + " Damage to surrounding enemies (Damage is increased by Bonus Helper Damage)";
        }
    }

    public override float ProcChance { get { return BOMB_SMIDGE_CHANCE; } }

    /// <summary>
    /// Read both for the description text and at explosion time, so the text always shows the
    /// current value.
    /// </summary>
    private int explosionDamage
    {
        get
        {
            // The base of 5 is used on its own when there is no run manager. With 3 bonus helper
            // damage the explosion deals 8.
            return runManager == null ? BASE_EXPLOSION_DAMAGE : BASE_EXPLOSION_DAMAGE + runManager.CharacterSheet.BonusDamageOnAbilityHelpers;
        }
    }

    /// <summary>
    /// The prefab is looked up again from the resources manager on every access rather than cached.
    /// </summary>
    public GameObject ExplosionPrefab { get { return resourcesManager.GetAbilityPrefab(EXPLOSION_PREFAB_REFERENCE); } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BOMB_SMIDGE_CHANCE * 100f, explosionDamage);
    }

    public override void OnBasicAttackFired(Attack attack)
    {
        Helper helper = attack as Helper;
        if (helper != null)
        {
            // The destroyed listener is added only to attacks that proc, so ordinary snails never
            // explode.
            helper.OnAttackDestroyed.AddListener(OnAttackDestroyed);
            helper.SetAnimationController(resourcesManager.GetAnimatorOverrideController(ANIMATOR_REFERENCE));
            helper.IsGhostPuppyBasicAttack = false;
            helper.OverrideOriginalScale(0.75f);
            return;
        }
        Debug.LogError("Trying to proc bomb helper talent on non-helper?");
    }

    public void OnAttackDestroyed(Attack attack)
    {
        // When either cap is reached, the explosion is skipped entirely rather than delayed.
        if (!CombatManager.CanAddMoreAttacksThisFrame) { return; }
        if (!combatManager.CanAddMoreNovas()) { return; }

        GameObject explosionPrefabToUse = ExplosionPrefab;

        // The Nova component is added at runtime to a fresh copy of the prefab.
        Nova nova = Object.Instantiate(explosionPrefabToUse).AddComponent<Nova>();
        // Fire receives the position at destruction, a radius of 1, a 0.25 expansion time and the
        // current explosion damage.
        nova.Fire(attack.transform.position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, explosionDamage);
    }
}
