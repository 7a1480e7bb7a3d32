/// <summary>
/// Ability talent that grants a potion wave made from Bubblebloom and Mageleaf, marked as a
/// starting ability.
/// </summary>
[TalentID("astral_wave")]
public class AstralWaveGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new PotionWaveAbility()
        {
            FirstIngredient = HerbType.Bubblebloom,
            SecondIngredient = HerbType.Mageleaf,
            IsStartingAbility = true
        };
    }
}
