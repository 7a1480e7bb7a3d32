/// <summary>
/// Ability talent that always grants a new GigantifyAbility instance.
/// </summary>
[TalentID("gigantify")]
public class GigantifyGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new GigantifyAbility();
    }
}
