/*
 * Base for talents that periodically create a group of soulflames. Equip schedules a timed event
 * 10 to 15 seconds out. Each time an event ends it schedules the next and, only while combat is in
 * progress, procs. Procs create SoulflameCount flames facing the current input direction.
 */
using UnityEngine;

public abstract class RegularSoulflamesTalent : Talent
{
    private const float TIME_BETWEEN_SOULFLAME_SPAWN = 10;

    public abstract int BaseSoulflameCount
    {
        get;
    }

    public int SoulflameCount
    {
        get
        {
            // The subclass count plus the CharacterSheet bonus, e.g. 1 + 2 gives 3. Without a run
            // manager only the base count is returned.
            int output = BaseSoulflameCount;
            if (runManager == null)
                return output;
            output += runManager.CharacterSheet.BonusSoulflames;
            return output;
        }
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        System.Collections.Generic.List<GameplayElement> gameplay_elements = new System.Collections.Generic.List<GameplayElement>();
        gameplay_elements.Add(new SoulflameGameplayElement());
        return gameplay_elements;
    }

    public virtual float TimeBetweenSouflameSpawn
    {
        get
        {
            return TIME_BETWEEN_SOULFLAME_SPAWN;
        }
    }

    private InputManager inputManager;

    public override void Equip()
    {
        inputManager = Manager.Get<InputManager>();
        // The random 0–5 second extra staggers the first spawn.
        CreateNewSoulflameTimedEvent(Random.Range(0f, 5f));
    }

    private void CreateNewSoulflameTimedEvent(float extra_duration = 0)
    {
        // The manager is fetched lazily on the first schedule.
        if (gameEventsManager == null)
            gameEventsManager = Manager.Get<GameEventsManager>();
        gameEventsManager.AddTimedEvent(TimeBetweenSouflameSpawn + extra_duration).OnTimedEventEnded.AddListener(OnSoulflameEventEnded);
    }

    private void OnSoulflameEventEnded(TimedEvent timed_event)
    {
        // Rescheduling comes before the combat check, so the timer chain keeps running outside
        // combat.
        CreateNewSoulflameTimedEvent(0);
        if (!levelManager.CombatInProgress)
            return;
        ProcTalent();
    }

    private GameEventsManager gameEventsManager;

    public override void ProcTalent()
    {
        base.ProcTalent();
        // An override direction, when set, takes precedence over the player's current input
        // direction.
        Direction direction = inputManager.OverrideDirection != Direction.None ? inputManager.OverrideDirection : inputManager.CurrentInputDirection;
        NinjaClass.CreateSoulflameGroup(SoulflameCount, direction, false);
    }
}
