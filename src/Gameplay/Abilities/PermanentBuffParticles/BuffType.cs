/// <summary>
/// Kinds of buff object; GameAssets builds the protection glyph shield prefab with Shield.
/// </summary>
public enum BuffType
{
    Shield, Special
}
