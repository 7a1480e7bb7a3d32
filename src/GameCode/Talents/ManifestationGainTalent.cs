/// <summary>
/// Ability talent that always grants a new ManifestationAbility instance.
/// </summary>
[TalentID("manifestation")]
public class ManifestationGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new ManifestationAbility();
    }
}
