/*
 * Builds the elemental sprite's tooltip text from live run stats. Damage scales the ability power
 * multiplier, and TalentObjectDescription picks between a four-status text and a random-status
 * text depending on a character sheet flag. The ability text reuses the talent text.
 */
using UnityEngine;

public class ElementalSpriteGameplayElement : GameplayElement
{
    /// <summary>
    /// Static instances shared by all elements. They are read only for their Name when filling the
    /// all-elements text.
    /// </summary>
    private static BurningStatusEffect burningStatusEffect = new();
    private static ShockedStatusEffect shockedStatusEffect = new();
    private static FrostbiteStatusEffect frostbiteStatusEffect = new();
    private static WoundedStatusEffect woundedStatusEffect = new();

    public const string ATTACK_TAG = "Elemental Sprite";

    private const float ABILITY_POWER_SCALING = 1f;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => "<color=#969696>" + base.PluralName + "</color>";

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription
    {
        get
        {
            // With ElementalsProcAllElements on, the base text gets damage, scaling and the four
            // status names, in burning, frostbite, shocked, wounded order.
            if (runManager != null && runManager.CharacterSheet.ElementalsProcAllElements)
            {
                return string.Format(base.TalentObjectDescription, Damage, ABILITY_POWER_SCALING,
                burningStatusEffect.Name,
                frostbiteStatusEffect.Name,
                shockedStatusEffect.Name,
                woundedStatusEffect.Name);
            }

            // Without a run, or with the flag off, a separate localization key takes only damage
            // and scaling.
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("GameplayElement-ElementalSprite-TalentObjectDescriptionRandomStatus"),
                Damage, ABILITY_POWER_SCALING);
        }
    }

    public override string AttackTag => ATTACK_TAG;

    public int Damage
    {
        get
        {
            // Damage rounds the multiplier times 1: 1.4 gives 1 and 2.6 gives 3. Mathf.RoundToInt
            // sends halves to even, so 2.5 gives 2. With no run manager it is 1.
            if (runManager != null)
            {
                return Mathf.RoundToInt(runManager.CharacterSheet.AbilityPowerMultiplier * ABILITY_POWER_SCALING);
            }
            return Mathf.RoundToInt(ABILITY_POWER_SCALING);
        }
    }
}
