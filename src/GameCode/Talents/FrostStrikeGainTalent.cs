/// <summary>
/// Ability talent that always grants a new FrostStrikeAbility instance.
/// </summary>
[TalentID("frost_strike")]
public class FrostStrikeGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new FrostStrikeAbility();
    }
}
