/// <summary>
/// Three trigger points, Awake, OnPanelShown and Manual, from which something can start.
/// </summary>
public enum TriggerType
{
    Awake, OnPanelShown, Manual
}
