/// <summary>
/// A setting a run can take place in; WorldManager creates one of each subclass
/// </summary>
public abstract class World
{
    public string Reference => GetType().Name.Replace("World", "");
    public string Name => GetLocalizedValue("Name");
    public string Description => GetLocalizedValue("Description");
    public string UnlockRequirement => GetLocalizedValue("UnlockRequirement");
    public string Artists => GetLocalizedValue("Artists");
    public virtual bool IsUnlocked => true;
    public virtual bool IsHidden => false;

    private string GetLocalizedValue(string field)
    {
        return Manager.Get<LocalizationManager>().GetLocalizedValue("World-" + Reference + "-" + field);
    }
}
