/// <summary>
/// Adds SpeedIncrease to the bullet's base speed each time it damages a unit, stopping after
/// MaximumIncreases boosts. A negative maximum means no limit.
/// </summary>
public class IncreaseSpeedAfterHitUtility : AttackOnHitUtility<Bullet>
{
    public float SpeedIncrease = .25f;
    public int MaximumIncreases = -1;

    private int timesIncreased = 0;

    protected override void OnHit(Attack _attack, Unit hit)
    {
        if(MaximumIncreases >= 0 && timesIncreased >= MaximumIncreases)
        {
            return;
        }
        attack.AddMovementSpeed(SpeedIncrease);
        timesIncreased++;
    }
}
