/*
 * Grants +25% critical strike chance, locks directional input and forces auto-aim for 5 seconds.
 * It has up to 2 charges. Recasting while the buff is active extends the running timers instead of
 * stacking the bonus. A warning event at 3.5 seconds puts the buff sprite into warning mode. When
 * the main event ends, it restores crit chance, input and the auto-aim setting the player had
 * before the first cast.
 */
using UnityEngine;

public class VortechAimBotAbility : Ability
{
	public override string ReferenceName { get { return "Vortech Aimbot"; } }
	
	public override string Description { get { return "Gain " + CRITICAL_STRIKE_CHANCE * 100 + "% Critcal Strike Chance and automatically aim for " + BUFF_DURATION + " seconds"; } }

	protected override string GetLocalizedDescription()
	{
		return string.Format (base.GetLocalizedDescription (), CRITICAL_STRIKE_CHANCE * 100, BUFF_DURATION);
	}

	public override int BaseCost { get { return 0; } }
	
	public override float BaseCooldown { get { return 20; } }

	public Color BuffLightColor { get { return Color.green; } }
	
	private const float CRITICAL_STRIKE_CHANCE = 0.25f;
	private const float BUFF_DURATION = 5;
	private const float WARNING_DURATION = 3.5f;

	public override int BaseMaxCharges { get { return 2; } }

	private InputManager inputManager;
	private TimedEvent currentTimedEvent;
	private TimedEvent warningTimedEvent;
	private bool wasAutomaticallyAiming;

	protected override void InitialiseForMission()
	{
		base.InitialiseForMission();

		inputManager = Manager.Get<InputManager> ();
	}

	protected override void Cast ()
    {
    	// currentTimedEvent is null only when no buff is active. That check stops a recast from
    	// stacking the crit bonus and from overwriting the remembered auto-aim setting with the
    	// forced true value.
    	if (currentTimedEvent == null)
    		runManager.CharacterSheet.CriticalStrikeChance += CRITICAL_STRIKE_CHANCE;
    	inputManager.DirectionalInputDisabled = true;
    	if (currentTimedEvent == null)
    		wasAutomaticallyAiming = inputManager.AutoAimEnabled;
    	inputManager.AutoAimEnabled = true;
        playerUnit.ActivateBuffSprite (BuffLightColor, ID);

        // On a recast the warning is cleared and the existing events are extended by their
        // durations, so only one end handler ever runs.
        if (currentTimedEvent != null)
        {
        	playerUnit.SetBuffSpriteWarningMode (ID, false);

        	// If the warning has already fired it has nulled itself, so a fresh one is created.
        	if (warningTimedEvent != null)
        		warningTimedEvent.ExtendDuration (WARNING_DURATION);
        	else
        		AddWarningTimedEvent ();

        	currentTimedEvent.ExtendDuration (BUFF_DURATION);
        	return;
        }

        AddWarningTimedEvent ();
        currentTimedEvent = gameEventsManager.AddTimedEvent (BUFF_DURATION);
        currentTimedEvent.OnTimedEventEnded.AddListener ((timed_event) =>
        	{
        		runManager.CharacterSheet.CriticalStrikeChance -= CRITICAL_STRIKE_CHANCE;
            	playerUnit.DeactivateBuffSprite (ID);
            	inputManager.DirectionalInputDisabled = false;
            	if (!wasAutomaticallyAiming)
            		inputManager.AutoAimEnabled = false;
            	wasAutomaticallyAiming = false;
            	currentTimedEvent = null;
        	});

        // This local function sets the warningTimedEvent field. Its handler nulls the field after
        // firing, which is how a later recast detects a spent warning.
        void AddWarningTimedEvent ()
        {
        	warningTimedEvent = gameEventsManager.AddTimedEvent (WARNING_DURATION);
        	warningTimedEvent.OnTimedEventEnded.AddListener ((timed_event) =>
	        	{
	        		playerUnit.SetBuffSpriteWarningMode (ID, true);
	        		warningTimedEvent = null;
	        	});
        }
    }
}
