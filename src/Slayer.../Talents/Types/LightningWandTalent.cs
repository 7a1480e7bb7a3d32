/*
 * Gives basic attacks a 10% chance to fire an extra Spark Bolt through the ExtraShotTalent base,
 * and applies Shocked to enemies it hits. ApplyExtraShot tags the bullet and swaps in the
 * LightningBoltRound prefab's sprite cached at Equip. It then scales the bolt up fivefold, turns
 * it to face its travel direction and sets its collider size. OnBasicAttackHit uses the tag to
 * pick out these bolts.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningWandTalent : ExtraShotTalent
{
    private const string SPARK_BOLT_TAG = "SparkBolt";
    private const string SPARK_BOLT_PREFAB_REFERENCE = "LightningBoltRound";

    private Sprite sparkBoltSprite;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Lightning Wand";
    public override string Description => $"Your Basic Attacks have a {BaseProcChance * 100f}% to fire an additional Spark Bolt that applies {GetStatusEffectsToDisplay()[0].Name}";
    public override string Enhancement => string.Format(base.Enhancement, GetStatusEffectsToDisplay()[0].Name);

    protected override string GetLocalizedDescription()
    {
       // Template slots are {0} = 10 (the percent chance) and {1} = the Shocked effect's name.
       return string.Format(base.GetLocalizedDescription(), BaseProcChance * 100f, GetStatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var effects = new List<StatusEffect>();
        effects.Add(new ShockedStatusEffect());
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

    public GameObject SparkBoltPrefab => resourcesManager.GetAbilityPrefab(SPARK_BOLT_PREFAB_REFERENCE);

    public override void Equip()
    {
        base.Equip();
        sparkBoltSprite = SparkBoltPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public override void OnBasicAttackHit(Attack attack, Unit unit)
    {
        base.OnBasicAttackHit(attack, unit);
        // Only bullets tagged in ApplyExtraShot go on to shock, and only EnemyUnit targets are
        // affected.
        if (!attack.Tags.Contains(SPARK_BOLT_TAG)) return;
        if (unit is EnemyUnit enemy)
        {
            enemy.TryAddStatusEffect(new ShockedStatusEffect());
        }
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(SPARK_BOLT_TAG);
        bullet.SetSprite(sparkBoltSprite);
        bullet.transform.localScale *= 5f;
        // The rotation is about the z axis and starts from InputManager's angle for the travel
        // direction. East- and west-bound bolts get an extra 90 degrees on top of that angle. All
        // other directions use the angle unchanged.
        if (bullet.TravelDirection == Direction.East || bullet.TravelDirection == Direction.West)
        {
            bullet.transform.Rotate(Vector3.forward * (InputManager.DirectionRotations[bullet.TravelDirection] + 90f));
        }
        else bullet.transform.Rotate(Vector3.forward * InputManager.DirectionRotations[bullet.TravelDirection]);
        bullet.OverrideColliderSize(0.16f);
    }
}
