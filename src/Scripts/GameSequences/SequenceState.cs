/// <summary>
/// Progress of a game sequence: not started, in progress, or ended.
/// </summary>
public enum SequenceState
{
    NotStarted, InProgress, Ended
}
