/// <summary>
/// Ability talent that grants a potion bolt whose second ingredient is Bubblebloom.
/// </summary>
[TalentID("frostbolt")]
public class FrostboltGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new PotionBoltAbility()
        {
            SecondIngredient = HerbType.Bubblebloom
        };
    }
}
