/*
 * Turns the extra shot that RoundsTalent passes to ApplyExtraShot into a larger piercing diamond
 * with bonus damage. Equip runs the base setup and then caches the sprite from the "Diamond"
 * ability prefab for every later shot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class DiamondRoundsTalent : RoundsTalent
{
    private const string DIAMOND_TAG = "Diamond";
    private const string DIAMOND_PREFAB_REFERENCE = "Diamond";

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string ReferenceName
    {
        get { return "Diamond Rounds"; }
    }

    public override string Description
    {
        // RoundToInt keeps the percentage whole, so a 0.15 chance shows as 15 even if the float
        // product is slightly off.
        get { return "Your Basic Attacks have a " + Mathf.RoundToInt(ProcChance * 100f).ToString() + "% to fire an additional Diamond that Pierces all enemies and deals triple damage"; }
    }

    public override System.Type ChallengeCompleteUnlockRequirement => typeof(SharpShooterChallenge);
    public override float BaseProcChance => 0.15f;

    private Sprite diamondSprite;

    public GameObject BladePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(DIAMOND_PREFAB_REFERENCE);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100f));
    }

    public override void Equip()
    {
        base.Equip();

        diamondSprite = BladePrefab.GetComponent<SpriteRenderer>().sprite;
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(DIAMOND_TAG);

        bullet.SetSprite(diamondSprite);
        bullet.transform.localScale *= 1.1f;

        // 1000 is the piercing count behind "all enemies" in the description.
        bullet.SetPiercing(1000);
        // The bonus passed is twice the bullet's current Damage; a 10-damage diamond passes 20,
        // toward the triple damage the description names.
        bullet.AdjustBonusDamage(bullet.Damage * 2);
    }
}
