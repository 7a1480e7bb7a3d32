/// <summary>
/// Reference "TrainerSkin"; its localised name and description use keys starting "Skin-Trainer".
/// </summary>
public class TrainerSkin : CharacterSkin
{
}
