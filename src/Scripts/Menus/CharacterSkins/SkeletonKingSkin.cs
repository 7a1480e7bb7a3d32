/// <summary>
/// Reference "SkeletonKingSkin"; its localised name and description use keys starting
/// "Skin-SkeletonKing".
/// </summary>
public class SkeletonKingSkin : CharacterSkin
{
}
