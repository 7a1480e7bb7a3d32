[TalentID("coin_flip")]
public class CoinFlipGainTalent : AbilityGainTalent
{
    /// <summary>
    /// Always grants a new CoinFlipAbility, never a random class ability.
    /// </summary>
    protected override Ability CreateAbility()
    {
        return new CoinFlipAbility();
    }
}
