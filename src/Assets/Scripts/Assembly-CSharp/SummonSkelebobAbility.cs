/// <summary>
/// Summons three-hit Skelebob helpers, using the Skelebob enemy reference. The description says
/// they become a bone pile on death. SuffixActive always returns true.
/// </summary>
public class SummonSkelebobAbility : SummonAbility
{
    public const string SKELEBOB_ENEMY_REFERENCE = "Skelebob";
    public const string BONE_PILE_ENEMY_REFERENCE = "Skull";
    public override string ReferenceName => "Spookantation";

    public override string Description => base.Description + ". Skelebobs turn into a bone pile on death";

    protected override bool SuffixActive()
    {
        return true;
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 15f;
    public override string HelperReference => "SkelebobHelper";
    protected override int BaseHits => 3;
    public override string EnemyReference => SKELEBOB_ENEMY_REFERENCE;
}
