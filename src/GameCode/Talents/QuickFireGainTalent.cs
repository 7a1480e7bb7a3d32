/// <summary>
/// Ability talent that always grants a new QuickFireAbility instance.
/// </summary>
[TalentID("quick_fire")]
public class QuickFireGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new QuickFireAbility();
    }
}
