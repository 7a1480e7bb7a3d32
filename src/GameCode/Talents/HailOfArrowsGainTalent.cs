/// <summary>
/// Ability talent that always grants a new HailOfArrowsAbility instance.
/// </summary>
[TalentID("hail_of_arrows")]
public class HailOfArrowsGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new HailOfArrowsAbility();
    }
}
