/// <summary>
/// Gameplay element with grey names and the "Throwing Weapon" attack tag, whose synergy text comes
/// from one fixed localization key.
/// </summary>
public class ThrowingWeaponGameplayElement : GameplayElement
{
	public const string ATTACK_TAG = "Throwing Weapon";
	public override string Name => "<color=#969696>" + base.Name + "</color>";

	public override string PluralName => "<color=#969696>" + base.PluralName + "</color>";

    public override string TalentSynergyDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("GameplayElement-ThrowingWeapon-TalentSynergyDescription");

    public override string AttackTag => ATTACK_TAG;
}
