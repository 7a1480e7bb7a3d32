/// <summary>
/// Ability talent that always grants a new MinesAbility instance.
/// </summary>
[TalentID("land_mines")]
public class LandMinesGainTalent : AbilityGainTalent
{
    protected override Ability CreateAbility()
    {
        return new MinesAbility();
    }
}
