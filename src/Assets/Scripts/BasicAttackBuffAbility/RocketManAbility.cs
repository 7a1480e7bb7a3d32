/*
 * For DURATION seconds, marks the character blinded, cuts time between attacks by a quarter and
 * replaces each blinded basic attack with a homing missile. The replacement runs through a
 * listener added to the player. Casting again while the buff is active only restarts the timer.
 * The end handler undoes the blind, the interval change, the listener and the buff sprite, then
 * clears its state so the next cast starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RocketManAbility : Ability
{
    private const float ATTACK_SPEED_INCREASE = 0.25f;
    private const float DURATION = 3f;

    private TimedEvent buffTimedEvent;

    private InputManager inputManager;

    /// <summary>
    /// The interval removed at cast, e.g. 0.8 × 0.25 = 0.2 leaves 0.6. OnBuffEnded adds it back
    /// before zeroing it.
    /// </summary>
    private float timeBetweenAttacksRemoved;

    public override string ReferenceName { get => "Rocket Man"; }
    public override string Description => "Your Attack Speed is increased by " + ATTACK_SPEED_INCREASE * 100 + "% and you fire " + GameplayElementsToDisplay()[0].PluralName + " instead of Basic Attacks for the next " + DURATION + " seconds";
    public override int BaseCost => 0;
    public override int BaseMaxCharges => 2;
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ATTACK_SPEED_INCREASE * 100, GameplayElementsToDisplay()[0].PluralName, DURATION);
	public override float BaseCooldown => 10;
	public virtual Color BuffLightColor => (Color.red + Color.yellow)/2f;//Orange

    public RocketManAbility() : base()
    {
        // The input manager is looked up once, when the ability is constructed.
        inputManager = Manager.Get<InputManager>();
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
        List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();
        gameplayElementsToDisplay.Add(new HomingMissileGameplayElement());
        return gameplayElementsToDisplay;
	}

	protected override void Cast()
    {
        if(buffTimedEvent != null)
        {
            // A refresh leaves the interval and the listener as they are, so each is applied once
            // per buff.
            buffTimedEvent.ResetDuration(DURATION);
            return;
        }

        runManager.CharacterSheet.IsBlinded = true;

        timeBetweenAttacksRemoved = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE;
        runManager.CharacterSheet.TimeBetweenAttacks -= timeBetweenAttacksRemoved;

        runManager.PlayerInstance.OnBlindedBasicAttackBegun.AddListener(OnBlindedBasicAttackBegun);

        playerUnit.ActivateBuffSprite(BuffLightColor, ID);

        buffTimedEvent = gameEventsManager.AddTimedEvent(DURATION);
        buffTimedEvent.OnTimedEventEnded.AddListener(OnBuffEnded);
    }

    private void OnBuffEnded(TimedEvent timed_event)
    {
        runManager.CharacterSheet.IsBlinded = false;
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;

        playerUnit.DeactivateBuffSprite(ID);

        runManager.PlayerInstance.OnBlindedBasicAttackBegun.RemoveListener(OnBlindedBasicAttackBegun);

        buffTimedEvent = null;

        timeBetweenAttacksRemoved = 0f;
    }

    private void OnBlindedBasicAttackBegun(Direction direction, Vector3 position, bool from_ability, bool from_talent)
	{
        // Copies the attack's ability and talent flags onto the missile. It then raises the
        // started event and the replacement event, in that order.
        Bullet homingMissile = (Bullet)ArcherClass.SpawnHomingMissileInDirection(direction, position);
        homingMissile.FromAbility = from_ability;
        homingMissile.FromTalent = from_talent;

        runManager.PlayerInstance.OnBasicAttackReplacementStarted.Invoke(homingMissile);
        runManager.PlayerInstance.OnBasicAttackReplacement.Invoke(homingMissile);
	}
}
