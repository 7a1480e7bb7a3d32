/*
 * Turns some basic attack bullets into fireworks that confuse the enemies they hit. The inherited
 * extra-shot cycle chooses the bullet. ApplyExtraShot tags it Firework, swaps its sprite, doubles
 * its scale and rotates it to face its travel direction. It also sets the collider stretch mode.
 * When a hit arrives, only a Firework-tagged attack adds Confused, and only to an enemy.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireworkRoundsTalent : RoundsTalent
{
    const string FIREWORK_TAG = "Firework";
    const string FIREWORK_PREFAB_REFERENCE = "Firework";

    Sprite fireworkSprite;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Firework Rounds";

    /// <summary>
    /// ProcChance already includes the round bonus, so the percentage shown follows talents that
    /// raise it.
    /// </summary>
    public override string Description => $"Your Basic Attacks have a {Mathf.RoundToInt(ProcChance * 100f)}% chance to fire an additional Firework that applies {GetStatusEffectsToDisplay()[0].Name}";

    public override string Enhancement => string.Format(base.Enhancement, GetStatusEffectsToDisplay()[0].Name);

    public GameObject FireworkPrefab => resourcesManager.GetAbilityPrefab(FIREWORK_PREFAB_REFERENCE);

    public override float BaseProcChance => 0.15f;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100f), GetStatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new ConfusedStatusEffect());
        return effects;
    }

    public override void Equip()
    {
        base.Equip();
        // The sprite is read from the prefab once at equip and reused for every firework.
        fireworkSprite = FireworkPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public override void OnBasicAttackHit(Attack attack, Unit unit)
    {
        base.OnBasicAttackHit(attack, unit);
        // A hit from an ordinary bullet adds nothing.
        if (!attack.Tags.Contains(FIREWORK_TAG)) return;

        if (unit is EnemyUnit enemyVictim)
        {
            enemyVictim.TryAddStatusEffect(new ConfusedStatusEffect());
        }
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(FIREWORK_TAG);
        bullet.SetSprite(fireworkSprite, -1);
        bullet.transform.localScale *= 2;
        // The rotation for the bullet's travel direction is looked up in InputManager, so the
        // sprite points the way the bullet flies.
        bullet.transform.Rotate(Vector3.forward * InputManager.DirectionRotations[bullet.TravelDirection]);
        bullet.SetColliderStretchSetting(ColliderStretchSetting.General_With_Reset);
    }
}
