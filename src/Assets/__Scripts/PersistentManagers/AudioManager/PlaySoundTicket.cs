/// <summary>
/// A sound effect that AudioManager plays once Time.time reaches ExecutionTime
/// </summary>
public class PlaySoundTicket
{
    public string Path;
    public float ExecutionTime;
    public float Volume;
    public PitchLevel PitchLevel;
}
