/// <summary>
/// Six phases, valued 0 to 5 in the order declared, so Uninitialised is the default value.
/// </summary>
public enum LevelPhase
{
    Uninitialised, Countdown, NightInProgress, WaitingForEnd, PostDay, RunOver
}
