/// <summary>
/// Binding groups; Length comes last, so its value equals the count before it, 3.
/// </summary>
public enum BindingCategory
{
    Combat, TalentTree, Utilities, Length
}
