/// <summary>
/// A colour grading the player can pick for the camera; CameraManager creates one of each subclass
/// </summary>
public abstract class Chromoprism
{
    public virtual string ClassReference => "";
    public virtual bool Unlocked => true;
    public virtual bool Hidden => false;
    public virtual int OrderingIndex => 0;
    public virtual bool ChromaticAberrationEnabled => false;
    public virtual float HueShift => 0f;
    public virtual float Contrast => 0f;
    public virtual float Saturation => 0f;

    public string Name => GetLocalizedValue("Name");
    public string Description => GetLocalizedValue("Description");
    public string UnlockRequirement => GetLocalizedValue("UnlockRequirement");

    private string GetLocalizedValue(string field)
    {
        return Manager.Get<LocalizationManager>().GetLocalizedValue("Chromoprism-" + GetType().Name.Replace("Chromoprism", "") + "-" + field);
    }
}
