/// <summary>
/// Ability talent that always grants a new AdrenalineAbility instance.
/// </summary>
[TalentID("adrenaline")]
public class AdrenalineGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new AdrenalineAbility();
    }
}
