/// <summary>
/// Momentum-tagged element whose description fills in the exhaustion cooldown decrease as a
/// percent. It uses 100 times the character sheet's ExhaustionCooldownDecrease, so 0.05 shows 5, or
/// a fixed 3 when there is no run manager. PluralName is empty, and Name gets an extra gray wrap.
/// </summary>
public class ExhaustionGameplayElement : GameplayElement
{
    public const float BASE_EXHAUSTION_COOLDOWN_DECREASE = 0.03f;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => "";

    public override string TalentObjectDescription
    {
        get
        {
            float cooldownReductionRatio;

            if (runManager == null)
            {
                cooldownReductionRatio = 3f;
            }
            else
            {
                cooldownReductionRatio = 100 * runManager.CharacterSheet.ExhaustionCooldownDecrease;
            }
            return string.Format(base.TalentObjectDescription, cooldownReductionRatio);
        }
    }

    public override string AttackTag => "Momentum";

    public override string AbilityDescription => TalentObjectDescription;
}
