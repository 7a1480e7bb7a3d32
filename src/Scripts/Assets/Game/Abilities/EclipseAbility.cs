/*
 * Adds critical strike chance and summons a group of ghost pistols. The number of pistols comes
 * from the player's crit chance after the increase. All crit chance added during a night is
 * tracked and removed when the night completes, and the listener is registered only on the first
 * use in a night.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EclipseAbility : DirectionalAbility
{
    public override string ReferenceName => "Eclipse";
    public override string Description => GetLocalizedDescription();
    
    public override int BaseCost => 7;
    
    public override float BaseCooldown => 12;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElements = new List<GameplayElement>();
        gameplayElements.Add(new GhostPistolGameplayElement());
        return gameplayElements;
    }
    
    protected override string GetLocalizedDescription()
    {
        return string.Format(
            base.GetLocalizedDescription(),
            CRIT_CHANCE_TO_ADD * 100,
            ghostPistolsToAdd,
            CRIT_VALUE_FOR_PISTOL * 100
        );
    }

	/// <summary>
	/// Each use adds 10% crit chance, and each full 20% of crit chance yields one pistol.
	/// </summary>
	private const float CRIT_CHANCE_TO_ADD = 0.1f;
	private const float CRIT_VALUE_FOR_PISTOL = 0.20f;
	private float critChanceAdded = 0;
    /// <summary>
    /// Both values are rounded to whole percentages, and then integer division is applied. Example:
    /// a crit chance of 0.45 gives 45 / 20 = 2 pistols.
    /// </summary>
    private int ghostPistolsToAdd => (runManager == null) ? 0 : Mathf.FloorToInt((float)(Mathf.RoundToInt(100 * runManager.CharacterSheet.CriticalStrikeChance) / Mathf.RoundToInt(CRIT_VALUE_FOR_PISTOL * 100)));

    /// <summary>
    /// Crit chance is raised before the pistol count is read. A crit chance of 0.35 therefore
    /// becomes 0.45 and summons 2 pistols.
    /// </summary>
    protected override void OnUsed(Direction direction)
    {
        runManager.CharacterSheet.CriticalStrikeChance += CRIT_CHANCE_TO_ADD;
        BanditClass.CreateGhostPistolGroup(ghostPistolsToAdd, direction);

        // critChanceAdded is 0 only on the first use since the last night ended, so the listener
        // is added just once.
        if (critChanceAdded == 0) {
            levelManager.OnNightComplete.AddListener(OnDayComplete);
        }
        critChanceAdded += CRIT_CHANCE_TO_ADD;
    }

    /// <summary>
    /// Subtracts exactly the crit chance granted during the night, resets the tally and
    /// unsubscribes.
    /// </summary>
    private void OnDayComplete()
    {
        runManager.CharacterSheet.CriticalStrikeChance -= critChanceAdded;
        critChanceAdded = 0;
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
