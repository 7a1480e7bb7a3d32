/// <summary>
/// Ability talent that always grants a new AxeTossAbility instance.
/// </summary>
[TalentID("axe_toss")]
public class AxeTossGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new AxeTossAbility();
    }
}
