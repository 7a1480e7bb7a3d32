/*
 * Turns the extra shot that RoundsTalent passes to ApplyExtraShot into a spinning boomerang that
 * orbits the player. Equip runs the base setup first and then caches the sprite from the
 * "Boomarang" ability prefab, which every later extra shot reuses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class BoomaroundsTalent : RoundsTalent
{
    private const string BOOMARANG_TAG = "Boomarang";
    private const string BOOMARANG_PREFAB_REFERENCE = "Boomarang";

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string ReferenceName
    {
        get { return "Booma-Rounds"; }
    }

    public override string Description
    {
        // With ProcChance at 0.15 the text reads "15% chance".
        get { return "Your Basic Attacks have an " + (100f * ProcChance).ToString() + "% chance to fire an additional Boomarang that orbits around you"; }
    }

    public override float BaseProcChance => 0.15f;

    private Sprite boomarangSprite;

    public GameObject BoomarangPrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(BOOMARANG_PREFAB_REFERENCE);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * ProcChance);
    }

    public override void Equip()
    {
        base.Equip();

        // The sprite is read once here rather than per shot, so ApplyExtraShot needs Equip to have
        // run first.
        boomarangSprite = BoomarangPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(BOOMARANG_TAG);

        bullet.SetSprite(boomarangSprite);
        bullet.transform.localScale *= 1.75f;
        bullet.OverrideColliderSize(0.5f, false);

        // This adds to any rotation rate the bullet already has instead of replacing it.
        bullet.ConstantRotationRate += -700f;

        // The call attaches orbital movement to this bullet and returns that style, so the range,
        // speed and rotation overrides below apply only to this shot.
        OrbitalMovementStyle orbital_movement_style = OrbitalMovementStyle.ApplyMovementStyleToBullet(bullet);
        orbital_movement_style.TargetRangeOverride = 4.5f;
        orbital_movement_style.OrbitSpeedOverride = 5.75f;
        orbital_movement_style.RotateWithOrbit = false;
    }
}
