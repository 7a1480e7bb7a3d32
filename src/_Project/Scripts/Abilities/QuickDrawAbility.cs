/// <summary>
/// Reloads the player and cuts the time between attacks by 75% for as many attacks as a clip holds,
/// restoring it on buff removal by adding back the exact amount removed. For example, 1.0 seconds
/// between attacks drops by 0.75 to 0.25 and returns to 1.0; the removed amount is kept in a field
/// between the two calls.
/// </summary>
public class QuickDrawAbility : AttackBuffAbility
{
    const float ATTACK_SPEED_INCREASE = 0.75f;
    
    private float amountRemoved;

    public override string ReferenceName => "Quick Draw";
    public override string Description => "Instantly Reload your weapon and increase your Attack Speed by " + (ATTACK_SPEED_INCREASE * 100f) + "% until your clip is empty";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (ATTACK_SPEED_INCREASE * 100f));
    }

    public override int BaseCost => 5;
    public override float BaseCooldown => 3f;

    public override int BaseNumberOfAttacksBuffed => runManager.CharacterSheet.ShotsPerClip;

    protected override void OnBuffAdded()
    {
        base.OnBuffAdded();
        playerUnit.ExecuteReload();

        amountRemoved = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE;
        runManager.CharacterSheet.TimeBetweenAttacks -= amountRemoved;
    }

    protected override void OnBuffRemoved()
    {
        base.OnBuffRemoved();
        runManager.CharacterSheet.TimeBetweenAttacks += amountRemoved;
    }
}
