/*
 * Gives basic attacks a 10% chance to fire an extra Blazing Bolt through the ExtraShotTalent base,
 * and applies Burning to enemies it hits. ApplyExtraShot marks each extra bullet with a tag.
 * OnBasicAttackHit checks for that tag, so only those bolts burn and ordinary attacks do not.
 * Equip caches the Fireball prefab's sprite, which is used to reskin the bolt.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlazeWandTalent : ExtraShotTalent
{
    private const string BLAZING_BOLT_TAG = "BlazingBolt";
    private const string BLAZING_BOLT_PREFAB_REFERENCE = "Fireball";

    private Sprite blazingBoltSprite;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Blaze Wand";
    public override string Description => $"Your Basic Attacks have a {BaseProcChance * 100f}% to fire an additional Blazing Bolt that applies {GetStatusEffectsToDisplay()[0].Name}";
    public override string Enhancement => string.Format(base.Enhancement, GetStatusEffectsToDisplay()[0].Name);

    public override List<string> BaseTags
    {
        get
        {
            var tags = base.BaseTags;
            tags.Add(WAND_TAG);
            return tags;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BaseProcChance * 100f, GetStatusEffectsToDisplay()[0].Name);
    }

    /// <summary>
    /// A new list is built on each call. The Description, Enhancement and localized text all read
    /// element 0, so Burning must stay first.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var effects = new List<StatusEffect>();
        effects.Add(new BurningStatusEffect());
        return effects;
    }

    public override float BaseProcChance => 0.10f;

    public GameObject BlazingBoltPrefab => resourcesManager.GetAbilityPrefab(BLAZING_BOLT_PREFAB_REFERENCE);

    public override void Equip()
    {
        base.Equip();
        blazingBoltSprite = BlazingBoltPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public override void OnBasicAttackHit(Attack attack, Unit unit)
    {
        base.OnBasicAttackHit(attack, unit);
        // Base handling runs for every hit. Only attacks carrying the tag added in ApplyExtraShot
        // go further, and only EnemyUnit targets receive Burning.
        if (!attack.Tags.Contains(BLAZING_BOLT_TAG)) return;
        if (unit is EnemyUnit enemy)
        {
            enemy.TryAddStatusEffect(new BurningStatusEffect());
        }
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(BLAZING_BOLT_TAG);
        bullet.SetSprite(blazingBoltSprite);
        bullet.transform.localScale *= 0.75f;
    }
}
