/*
 * Gives basic attacks a 10% chance to fire an extra bolt through the ExtraShotTalent base. The
 * bolt is tagged, reskinned with the MagicBolt prefab's sprite, enlarged and given bonus damage
 * scaled by Ability Power. Equip has to run before any extra shot, because it is the only place
 * the sprite used by ApplyExtraShot is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArcaneWandTalent : ExtraShotTalent
{
    private const string ARCANE_BOLT_TAG = "ArcaneBolt";
    private const string ARCANE_BOLT_PREFAB_REFERENCE = "MagicBolt";
    private float ABILITY_POWER_SCALING = 3f;

    private Sprite arcaneBoltSprite;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Arcane Wand";
    public override string Description => $"Your Basic Attacks have a {BaseProcChance * 100f}% chance to fire an additional Magic Bolt that deals an additional {BonusDamage} {StringUtility.FormatTextToCalculation($"{ABILITY_POWER_SCALING} x {"Ability Power"}")} damage";
    /// <summary>
    /// This is 3 x AbilityPowerMultiplier, rounded. For example, a multiplier of 1.4 gives 4.2,
    /// which is shown and dealt as 4. When runManager is null, the unscaled 3 is used.
    /// </summary>
    private int BonusDamage => runManager == null ? Mathf.RoundToInt(ABILITY_POWER_SCALING) : Mathf.RoundToInt(ABILITY_POWER_SCALING * runManager.CharacterSheet.AbilityPowerMultiplier);

    protected override string GetLocalizedDescription()
    {        
        // Fills the localized template with {0} = 10 (the percent chance), {1} = BonusDamage and
        // {2} = the 3x scaling.
        return string.Format(base.GetLocalizedDescription(), BaseProcChance * 100f, BonusDamage, ABILITY_POWER_SCALING);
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

    public GameObject ArcaneBoltPrefab => resourcesManager.GetAbilityPrefab(ARCANE_BOLT_PREFAB_REFERENCE);

    public override void Equip()
    {
        base.Equip();
        arcaneBoltSprite = ArcaneBoltPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(ARCANE_BOLT_TAG);
        bullet.SetSprite(arcaneBoltSprite);
        bullet.AdjustBonusDamage(BonusDamage);
        bullet.transform.localScale *= 7f;
        bullet.OverrideColliderSize(0.16f);
    }
}
