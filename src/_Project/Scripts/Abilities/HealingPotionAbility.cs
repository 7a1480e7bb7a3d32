/*
 * Heals the player by a fixed 10 health points when cast, and builds its localized description by
 * filling that same amount into the base description text used as a format string.
 */
using System;

public class HealingPotionAbility : Ability
{
    public override string ReferenceName => "Heal";
    public override string Description => "Heal yourself restoring " + HealthPointsToRestore + " Health";

    protected override string GetLocalizedDescription()
    {
        return String.Format(base.GetLocalizedDescription(), HealthPointsToRestore);
    }

    public virtual int HealthPointsToRestore => 10;
    public override int BaseCost => 10;
    public override float BaseCooldown => 10;

    protected override void Cast()
    {
        playerUnit.Heal(HealthPointsToRestore);
    }
}
