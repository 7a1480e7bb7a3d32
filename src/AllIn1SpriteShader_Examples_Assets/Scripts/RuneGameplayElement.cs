/// <summary>
/// Gameplay element with grey names and the "Rune" attack tag, whose talent synergy description is
/// its ability description.
/// </summary>
public class RuneGameplayElement : GameplayElement
{
	public const string ATTACK_TAG = "Rune";
	public override string Name => "<color=#969696>" + base.Name + "</color>";

	/// <summary>
	/// Wraps base.Name, not base.PluralName.
	/// </summary>
	public override string PluralName => "<color=#969696>" + base.Name + "</color>";

    public override string TalentSynergyDescription => AbilityDescription;

    public override string AttackTag => ATTACK_TAG;
}
