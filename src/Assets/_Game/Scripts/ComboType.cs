/// <summary>
/// The two things a combo can count: kills or sacrifices.
/// </summary>
public enum ComboType
{
    Kills, Sacrifices
}
