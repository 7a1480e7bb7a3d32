/// <summary>
/// Ability talent that always grants a new FireballAbility instance.
/// </summary>
[TalentID("fireball")]
public class FireballGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new FireballAbility();
    }
}
