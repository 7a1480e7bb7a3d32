/// <summary>
/// Defines an ultimate ability with zero base cost and zero base cooldown. Its Cast override is
/// empty, so casting it runs no effect of its own and only the base Ability code acts on it.
/// </summary>
public class VictoryAbility : Ability
{
    public override string ReferenceName
    {
        get
        {
            return "Victory";
        }
    }

    public override string Description
    {
        get
        {
            return "Complete the Challenge";
        }
    }

    public override int BaseCost
    {
        get
        {
            return 0;
        }
    }

    public override float BaseCooldown
    {
        get
        {
            return 0f;
        }
    }

    public override bool IsUltimateAbility
    {
        get
        {
            return true;
        }
    }

    protected override void Cast()
    {

    }
}
