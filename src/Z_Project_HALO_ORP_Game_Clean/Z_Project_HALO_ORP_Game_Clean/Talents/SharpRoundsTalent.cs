/*
 * Turns some basic attack bullets into daggers that always critically strike. The inherited
 * extra-shot cycle chooses the bullet. ApplyExtraShot tags it, swaps its sprite, flips and scales
 * it, sets its crit chance override to 1, rotates it to its travel direction and shrinks its
 * collider.
 */
using UnityEngine;

public class SharpRoundsTalent : RoundsTalent
{
    const string BLADED_TAG = "Dagger";
    const string DAGGER_PREFAB_REFERENCE = "Dagger";

    Sprite dagger;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Sharp Rounds";

    public override string Description => $"Your Basic Attacks have a {Mathf.RoundToInt(ProcChance * 100)}% to fire an additional Dagger that always Critically Strikes";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100f));
    }

    public override float BaseProcChance => 0.15f;

    public GameObject DaggerPrefab => resourcesManager.GetAbilityPrefab(DAGGER_PREFAB_REFERENCE);

    public override void Equip()
    {
        base.Equip();
        dagger = DaggerPrefab.GetComponent<SpriteRenderer>().sprite;
    }


    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(BLADED_TAG);
        bullet.SetSprite(dagger, -1);
        SpriteRenderer spriteRenderer = bullet.GetComponent<SpriteRenderer>();
        // The dagger sprite is always mirrored horizontally.
        spriteRenderer.flipX = true;
        bullet.transform.localScale *= 10.1f;
        // A crit chance of 1 makes every dagger hit a critical strike, as the description
        // promises.
        bullet.CritChanceOverride = 1f;
        bullet.transform.Rotate(Vector3.forward * InputManager.DirectionRotations[bullet.TravelDirection]);
        // After rotating to face west, the sprite is also flipped vertically.
        if(bullet.TravelDirection == Direction.West)
        {
            spriteRenderer.flipY = true;
        }
        bullet.OverrideColliderSize(.16f, false);
    }
}
