/// <summary>
/// When applied, adds 1 to ability helper bonus damage and 1 to attack damage, besides the rare
/// relic effects.
/// </summary>
public class RareSummonerRelic : RareRelic
{
    private const int HELPER_DAMAGE = 1;

    public override string PositiveDescription => string.Format(base.PositiveDescription, HELPER_DAMAGE);

    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.BonusDamageOnAbilityHelpers += HELPER_DAMAGE;
        runManager.CharacterSheet.AttackDamage += HELPER_DAMAGE;
    }
}
