[TalentID("tornado")]
public class TornadoGainTalent : AbilityGainTalent
{
    /// <summary>
    /// Always grants a new TornadoAbility, never a random class ability.
    /// </summary>
    protected override Ability CreateAbility()
    {
        return new TornadoAbility();
    }
}
