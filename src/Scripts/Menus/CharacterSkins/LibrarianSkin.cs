/// <summary>
/// Reference "LibrarianSkin"; its localised name and description use keys starting
/// "Skin-Librarian".
/// </summary>
public class LibrarianSkin : CharacterSkin
{
}
