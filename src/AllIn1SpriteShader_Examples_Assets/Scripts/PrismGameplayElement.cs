/// <summary>
/// Gameplay element with grey names and the "Prism" attack tag. Its talent description shows the
/// sheet's prism damage multiplier, or 0.5 outside a run. The ability description reuses that same
/// text, so both show the multiplier.
/// </summary>
public class PrismGameplayElement : GameplayElement
{
    public const float BASE_PRISM_DAMAGE_MULTIPLIER = 0.5f;
	public const string ATTACK_TAG = "Prism";
	public override string Name => "<color=#969696>" + base.Name + "</color>";

	public override string PluralName => "<color=#969696>" + base.PluralName + "</color>";

    public override string AbilityDescription => TalentObjectDescription;


    public override string TalentObjectDescription
    {
        get
        {
            float multiplier = 0f;

            if (runManager == null)
                multiplier = BASE_PRISM_DAMAGE_MULTIPLIER;
            else
                multiplier = runManager.CharacterSheet.PrismDamageMultiplier;
            
            return string.Format(base.TalentObjectDescription, multiplier);
        }
    }

    public override string AttackTag => ATTACK_TAG;
}
