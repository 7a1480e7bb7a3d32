/*
 * Gives basic attacks a 10% chance to fire an extra Ice Bolt through the ExtraShotTalent base, and
 * applies Frostbite to enemies it hits. ApplyExtraShot tags the extra bullet and reskins it with
 * the Snowflake prefab's sprite, which is cached at Equip. OnBasicAttackHit looks for that tag, so
 * ordinary attacks do not apply Frostbite.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalWandTalent : ExtraShotTalent
{
    private const string SNOWFLAKE_TAG = "Snowflake";
    private const string SNOWFLAKE_PREFAB_REFERENCE = "Snowflake";

    private Sprite frostBoltSprite;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Crystal Wand";
    public override string Description => $"Your Basic Attacks have a {BaseProcChance * 100f}% to fire an additional Ice Bolt that applies {GetStatusEffectsToDisplay()[0].Name}";
    public override string Enhancement => string.Format(base.Enhancement, GetStatusEffectsToDisplay()[0].Name);

    protected override string GetLocalizedDescription()
    {
        // Template slots are {0} = 10 (the percent chance) and {1} = the Frostbite effect's name.
        return string.Format(base.GetLocalizedDescription(), BaseProcChance * 100f, GetStatusEffectsToDisplay()[0].Name);
    }

    /// <summary>
    /// A new list is built on each call. Index 0 is the effect named in every description text.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var effects = new List<StatusEffect>();
        effects.Add(new FrostbiteStatusEffect());
        return effects;
    }

    public override List<string> BaseTags
    {
        get
        {
            var tags = base.BaseTags;
            tags.Add(WAND_TAG);
            return tags;
        }
    }

    public override float BaseProcChance => 0.10f;

    public GameObject SnowflakePrefab => resourcesManager.GetAbilityPrefab(SNOWFLAKE_PREFAB_REFERENCE);

    public override void Equip()
    {
        base.Equip();
        frostBoltSprite = SnowflakePrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public override void OnBasicAttackHit(Attack attack, Unit unit)
    {
        base.OnBasicAttackHit(attack, unit);
        // Every hit reaches the base handler first. The tag filter then limits Frostbite to the
        // extra Ice Bolts, and only EnemyUnit targets are affected.
        if (!attack.Tags.Contains(SNOWFLAKE_TAG)) return;
        if (unit is EnemyUnit enemy)
        {
            enemy.TryAddStatusEffect(new FrostbiteStatusEffect());
        }
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(SNOWFLAKE_TAG);
        bullet.SetSprite(frostBoltSprite);
        bullet.transform.localScale *= 1f;
    }
}
