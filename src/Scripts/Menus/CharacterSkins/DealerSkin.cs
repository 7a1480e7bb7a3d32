/// <summary>
/// Reference "DealerSkin"; its localised name and description use keys starting "Skin-Dealer".
/// </summary>
public class DealerSkin : CharacterSkin
{
}
