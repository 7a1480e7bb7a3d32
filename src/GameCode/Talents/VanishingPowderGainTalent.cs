/// <summary>
/// Ability talent that always grants a new VanishingPowderAbility instance.
/// </summary>
[TalentID("vanishing_powder")]
public class VanishingPowderGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new VanishingPowderAbility();
    }
}
