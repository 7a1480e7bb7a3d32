/*
 * Turns some basic attack bullets into bombs that explode on hit. The inherited extra-shot cycle
 * chooses the bullet, and ApplyExtraShot tags it Bomb, changes its sprite and enlarges it. When a
 * hit arrives for a Bomb-tagged attack, a Nova is spawned from the explosion prefab at the
 * bullet's position. The Nova is skipped when the combat manager's per-frame attack limit or its
 * nova limit is reached. Explosion damage is half the bullet's own damage, while the description
 * shows half the sheet's attack damage, or half of 3 when no run manager exists.
 */
using UnityEngine;

public class ExplosiveRoundsTalent : RoundsTalent
{
    const string BOMB_TAG = "Bomb";
    const string BOMB_PREFAB_REFERENCE = "Bomb";
    const string EXPLOSION_PREFAB_REFERENCE = "Explosion";

    float AttackDamageScaling = 0.5f;
    const int NORMAL_ATTACK_DAMAGE = 3;
    const float EXPLOSION_RADIUS = 0.5f;
    const float EXPLOSION_EXPANSION_TIME = 0.25f;

    Sprite bombSprite;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Explosive Rounds";

    public override string Description => $"Your Basic Attacks have a {Mathf.RoundToInt(ProcChance * 100)}% to fire an additional Bomb that explodes dealing {explosionDamage} {StringUtility.FormatTextToCalculation(AttackDamageScaling + "x Attack Damage")} damage to all enemies hit";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100), explosionDamage, AttackDamageScaling);
    }

    public override float BaseProcChance => 0.15f;

    public GameObject BombPrefab => resourcesManager.GetAbilityPrefab(BOMB_PREFAB_REFERENCE);
    public GameObject ExplosionPrefab => resourcesManager.GetAbilityPrefab(EXPLOSION_PREFAB_REFERENCE);
    /// <summary>
    /// Mathf.RoundToInt rounds halves to even: attack damage 5 gives 2.5, shown as 2, and the
    /// fallback 3 gives 1.5, shown as 2.
    /// </summary>
    int explosionDamage => runManager != null? Mathf.RoundToInt(runManager.CharacterSheet.AttackDamage * AttackDamageScaling) : Mathf.RoundToInt(NORMAL_ATTACK_DAMAGE * AttackDamageScaling);

    public override void Equip()
    {
        base.Equip();
        bombSprite = BombPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public override void OnBasicAttackHit(Attack attack, Unit unit)
    {
        base.OnBasicAttackHit(attack, unit);
        if (!attack.Tags.Contains(BOMB_TAG)) return;
        // When either limit is reached, the explosion is dropped, but the bullet's own hit still
        // counts.
        if (!CombatManager.CanAddMoreAttacksThisFrame) return;
        if (!combatManager.CanAddMoreNovas()) return;



        Nova nova = Object.Instantiate(ExplosionPrefab).AddComponent<Nova>();
        nova.SetDrawOnTopParticle();
        // Damage comes from the bullet itself, so a bullet dealing 7 makes an explosion dealing
        // round(3.5) = 4.
        nova.Fire(attack.transform.position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, Mathf.RoundToInt(attack.Damage * AttackDamageScaling), 1, -1f);
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(BOMB_TAG);
        bullet.SetSprite(bombSprite, -1);
        // A bomb is drawn 10% larger than a normal bullet.
        bullet.transform.localScale *= 1.1f;
    }
}
