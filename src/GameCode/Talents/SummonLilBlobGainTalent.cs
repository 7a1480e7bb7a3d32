[TalentID("summon_lil_blob")]
public class SummonLilBlobGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new SummonLilBlobAbility();
    }
}
