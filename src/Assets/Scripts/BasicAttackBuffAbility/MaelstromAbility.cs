/*
 * While its attack buff is active, halves the character's time between attacks. Each buffed bullet
 * is turned into an orbital arrow using the sheet's orbital attack delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MaelstromAbility : AttackBuffAbility
{
    public override string ReferenceName { get => "Maelstrom"; }
    public override string Description => "Your next "+ BaseNumberOfAttacksBuffed +" attacks are Orbital Arrows and have " + ATTACK_SPEED_MULTIPLIER*100 + "% increased Attack Speed";
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), BaseNumberOfAttacksBuffed, ATTACK_SPEED_MULTIPLIER * 100);
	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();
		gameplayElementsToDisplay.Add(new OrbitalArrowsGameplayElement());
		return gameplayElementsToDisplay;
	}
	public override int BaseCost => 0;
    public override float BaseCooldown => 15;
    public override int BaseNumberOfAttacksBuffed => 5;
    public override int BaseMaxCharges => 2;

    /// <summary>
    /// Stores the exact amount taken at buff start, so removal adds back that same amount instead
    /// of recomputing it from the current interval.
    /// </summary>
    private float attackIntervalRemoved;
    private const float ATTACK_SPEED_MULTIPLIER = 0.5f;

    protected override void OnBuffAdded()
    {
        base.OnBuffAdded();

        // Example: 0.8 seconds between attacks becomes 0.4, and 0.4 is added back on removal.
        attackIntervalRemoved = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_MULTIPLIER;
        runManager.CharacterSheet.TimeBetweenAttacks -= attackIntervalRemoved;
    }

    protected override void OnBuffRemoved()
    {
        base.OnBuffRemoved();
        runManager.CharacterSheet.TimeBetweenAttacks += attackIntervalRemoved;
        attackIntervalRemoved = 0f;
    }

    protected override void OnBuffedAttackMade(Bullet attack)
    {
        base.OnBuffedAttackMade(attack);

        // Runs for each buffed bullet after the base handling.
        OrbitalMovementStyle.ApplyMovementStyleToBullet(attack, runManager.CharacterSheet.GetOrbitalAttackDelay(), null);
    }
}
