/// <summary>
/// Ability talent that grants a potion lance made from Bloodthistle and Cinderoot, flagged as a
/// starting ability.
/// </summary>
[TalentID("flaming_lance")]
public class FlamingLanceGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new PotionLanceAbility()
        {
            FirstIngredient = HerbType.Bloodthistle,
            SecondIngredient = HerbType.Cinderoot,
            IsStartingAbility = true
        };
    }
}
