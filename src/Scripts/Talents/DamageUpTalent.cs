/// <summary>
/// Raises attack damage and bullet size while equipped and applies the negated amounts on unequip.
/// Both amounts are virtual so the rare variant can enlarge them.
/// </summary>
public class DamageUpTalent : Talent
{
    public const int DAMAGE_INCREASE = 1;
    public const float BULLET_SIZE_INCREASE = 0.05f;

    public override string ReferenceName => "Damage Up";
    public override string Description => "Increases Attack Damage by " + damageIncrease.ToString();
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), damageIncrease);
    }
    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    protected virtual int damageIncrease => DAMAGE_INCREASE;
    protected virtual float bulletSizeIncrease => BULLET_SIZE_INCREASE;

    public override void Equip()
    {
        // Both stats change together; Unequip passes the same amounts negated, e.g. +1 damage and
        // +0.05 size, then -1 and -0.05.
        runManager.CharacterSheet.GainBulletSize(bulletSizeIncrease);
        runManager.CharacterSheet.AddAttackDamage(damageIncrease);
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.GainBulletSize(-bulletSizeIncrease);
        runManager.CharacterSheet.AddAttackDamage(-damageIncrease);
    }
}
