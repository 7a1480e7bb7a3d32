/*
 * Directional ability that spawns soulflames and adds stacking orbital damage until the night
 * completes. The soulflame count is the base 2 plus bonus soulflames, scaled by ability power and
 * capped at 100. Damage per use is 1, or 2 with Union. A running total of the damage added lets
 * the night-complete handler remove exactly that amount.
 */
using UnityEngine;

public class SoulSearchingAbility : DirectionalAbility
{
    public override string ReferenceName { get { return "Soul Searching"; } }

    public override string Description { get { return "Create " + soulflamesToAdd.ToString() + " " + GameplayElementsToDisplay()[0].PluralName + ". Your " + GameplayElementsToDisplay()[0].PluralName + " deal " + damageToAdd.ToString() + " additional damage until the end of the Night"; } }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), soulflamesToAdd, GameplayElementsToDisplay()[0].PluralName, GameplayElementsToDisplay()[0].PluralName, damageToAdd);

    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 22; } }
    public override bool HasMomentum => true;

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        System.Collections.Generic.List<GameplayElement> gameplayElements = new System.Collections.Generic.List<GameplayElement>();
        gameplayElements.Add(new SoulflameGameplayElement());
        return gameplayElements;
    }

    const int BASE_SOULFLAMES_TO_ADD = 2;
    const int DAMAGE_TO_ADD = 1;

    private int soulflamesToAdd
    {
        get
        {
            // Example: 3 bonus soulflames and a multiplier of 1.2 give round((2 + 3) × 1.2) = 6.
            // Without a run manager, the base 2 is returned unscaled.
            int soulflamesToAdd = BASE_SOULFLAMES_TO_ADD;
            if (runManager == null)
                return soulflamesToAdd;

            soulflamesToAdd += runManager.CharacterSheet.BonusSoulflames;
            soulflamesToAdd = Mathf.RoundToInt(soulflamesToAdd * runManager.CharacterSheet.AbilityPowerMultiplier);
            return Mathf.Min(100, soulflamesToAdd);
        }
    }

    private int damageToAdd
    {
        get
        {
            if (runManager == null)
                return DAMAGE_TO_ADD;

            if (runManager.CharacterSheet.HasUnion)
                return 2;
            else
                return DAMAGE_TO_ADD;
        }
    }

    int soulflameDamageAdded;

    protected override void OnUsed(Direction direction)
    {
        NinjaClass.CreateSoulflameGroup(soulflamesToAdd, direction, false);

        // A zero total marks the first use since the last cleanup, so the night listener is added
        // then.
        if (soulflameDamageAdded == 0)
            levelManager.OnNightComplete.AddListener(OnNightComplete);

        runManager.CharacterSheet.OrbitalDamage += damageToAdd;
        // Records what was actually added, so the cleanup subtracts the true sum even if Union
        // changes during the night. For example, uses adding 1 and then 2 remove 3.
        soulflameDamageAdded += damageToAdd;
    }

    /// <summary>
    /// Removes the total, resets it so the next use resubscribes, and unsubscribes itself.
    /// </summary>
    private void OnNightComplete()
    {
        runManager.CharacterSheet.OrbitalDamage -= soulflameDamageAdded;
        soulflameDamageAdded = 0;
        levelManager.OnNightComplete.RemoveListener(OnNightComplete);
    }
}
