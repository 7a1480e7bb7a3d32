/// <summary>
/// Ghost pistol element whose description shows the character sheet's GhostPistolAmmo, or 3 from
/// BASE_GHOST_PISTOL_AMMO when no run manager exists. Name and plural get an extra gray wrap, and
/// the ability text repeats the description.
/// </summary>
public class GhostPistolGameplayElement : GameplayElement
{
    public const string ATTACK_TAG = "GhostPistol";

    public const int BASE_GHOST_PISTOL_AMMO = 3;

    public override string AttackTag => ATTACK_TAG;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => "<color=#969696>" + base.PluralName + "</color>";

    public override string TalentObjectDescription => string.Format
            (base.TalentObjectDescription, runManager == null ? BASE_GHOST_PISTOL_AMMO : runManager.CharacterSheet.GhostPistolAmmo);

    public override string AbilityDescription => TalentObjectDescription;
}
