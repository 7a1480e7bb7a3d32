/// <summary>
/// Ability talent that always grants a new LightningStrikeAbility instance.
/// </summary>
[TalentID("lightning_strike")]
public class LightningStrikeGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new LightningStrikeAbility();
    }
}
