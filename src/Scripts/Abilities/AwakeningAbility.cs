/*
 * Summons elemental sprites into random lanes, with the count scaled by ability power and capped.
 * The same count feeds the description text, the localized text and the cast, so the tooltip
 * matches what Cast summons.
 */
using UnityEngine;

public class AwakeningAbility : Ability
{
    public override string ReferenceName { get { return "Awakening"; } }

    public override string Description { get { return "Create " + spritesToSummon.ToString() + " " + StringUtility.FormatTextToCalculation(SPRITES_TO_SUMMON_PER_ABILITY_POWER.ToString() + "x Ability Power", true, false) + " " + GameplayElementsToDisplay()[0].PluralName + " in random lanes (Maximum " + MAXIMUM_SPRITES.ToString() + " Sprites" + ")"; } }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), spritesToSummon, SPRITES_TO_SUMMON_PER_ABILITY_POWER, GameplayElementsToDisplay()[0].PluralName, MAXIMUM_SPRITES);

    public override int BaseCost { get { return 10; } }
    public override float BaseCooldown { get { return 20; } }

    const int SPRITES_TO_SUMMON_PER_ABILITY_POWER = 2;
    const int MAXIMUM_SPRITES = 20;

    /// <summary>
    /// Twice the ability power multiplier, rounded and capped at 20. For example, a multiplier of
    /// 1.3 gives round(2.6) = 3 sprites, and 12 gives min(24, 20) = 20. Without a run manager it
    /// falls back to the bare 2, unscaled.
    /// </summary>
    private int spritesToSummon
    {
        get
        {
            return runManager != null ? Mathf.Min(Mathf.RoundToInt(SPRITES_TO_SUMMON_PER_ABILITY_POWER * runManager.CharacterSheet.AbilityPowerMultiplier), MAXIMUM_SPRITES) : SPRITES_TO_SUMMON_PER_ABILITY_POWER;
        }
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        System.Collections.Generic.List<GameplayElement> gameplayElements = new System.Collections.Generic.List<GameplayElement>();
        gameplayElements.Add(new ElementalSpriteGameplayElement());
        return gameplayElements;
    }

    protected override void Cast()
    {
        WizardClass.SummonRandomElementalSpritesInRandomDirection(spritesToSummon);
    }
}
