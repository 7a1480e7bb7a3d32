/*
 * Marks a proccing snail basic attack as a Potion Shell by giving it a new animator, clearing its
 * ghost puppy flag and shrinking it. When the attack is destroyed, and the per-frame and nova caps
 * allow it, a zero-damage healing Nova is spawned there. Every active helper within the radius
 * then has its times-pierced count reduced.
 */
using UnityEngine;

public class PotionShellsTalent : SpecialShellsTalent
{
    private const float BOMB_SMIDGE_CHANCE = 0.08f;
    private const int BASE_EXPLOSION_HIT_HEALING = 2;
    private const float EXPLOSION_RADIUS = 1f;
    private const float EXPLOSION_EXPANSION_TIME = 0.25f;
    private const string EXPLOSION_PREFAB_REFERENCE = "HealingNova";
    private const string ANIMATOR_REFERENCE = "SmidgePotion";

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string ReferenceName { get { return "Potion Shells"; } }
    public override string Description
    {
        get
        {
            return "Your Snails have a " + (BOMB_SMIDGE_CHANCE * 100f).ToString() + "% chance to have a Potion Shell that explodes on death healing " + explosionHealing.ToString() + " Health Points to surrounding Helpers";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BOMB_SMIDGE_CHANCE * 100f, explosionHealing);
    }

    public override float ProcChance { get { return BOMB_SMIDGE_CHANCE; } }

    /// <summary>
    /// A fixed 10 that is used only to fill the description and localized text.
    /// </summary>
    private int explosionHealing
    {
        get
        {
            return 10;
        }
    }

    public GameObject ExplosionPrefab { get { return resourcesManager.GetAbilityPrefab(EXPLOSION_PREFAB_REFERENCE); } }

    public override void OnBasicAttackFired(Attack attack)
    {
        Helper helper = attack as Helper;
        if (helper != null)
        {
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
        // When either cap blocks the visual, the helper restore below is skipped as well.
        if (!CombatManager.CanAddMoreAttacksThisFrame) { return; }
        if (!combatManager.CanAddMoreNovas()) { return; }

        GameObject explosionPrefabToUse = ExplosionPrefab;

        Nova nova = Object.Instantiate(explosionPrefabToUse).AddComponent<Nova>();
        // The damage of 0 makes this Nova purely visual. The healing effect comes from the loop
        // below.
        nova.Fire(attack.transform.position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, 0);

        // Each active helper is checked against the destruction point using the same radius as the
        // visual.
        for (int i = 0; i < combatManager.ActiveHelpers.Count; i++)
        {
            Helper helper = combatManager.ActiveHelpers[i];

            // The comparison is a strict 2D distance, so a helper exactly 1 unit away is left out.
            if (Vector2.Distance(helper.transform.position, attack.transform.position) < EXPLOSION_RADIUS)
            {
                // Lowering the times-pierced count by 2 gives the helper back two hits before it
                // is used up.
                helper.ReduceTimesPierced(2);
            }
        }
    }
}
