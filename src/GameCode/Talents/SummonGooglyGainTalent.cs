[TalentID("summon_googly")]
public class SummonGooglyGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new SummonGooglyAbility();
    }
}
