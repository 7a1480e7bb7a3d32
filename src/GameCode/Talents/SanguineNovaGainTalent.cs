/// <summary>
/// Ability talent that grants a potion nova whose second ingredient is Bloodthistle.
/// </summary>
[TalentID("sanguine_nova")]
public class SanguineNovaGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new PotionNovaAbility()
        {
            SecondIngredient = HerbType.Bloodthistle
        };
    }
}
