/// <summary>
/// Adds three orbs through the SpecialOrbTalent base, each drawn with the talent's icon at scale
/// 2.7. When the base routes an orb hit here, the enemy is knocked back with the character's
/// KnockbackPower times 1. The description shows the orb count and ProcChance as a percentage.
/// </summary>
public class EarthenOrbsTalent : SpecialOrbTalent
{
    private const float KNOCKBACK_MULTIPLIER = 1f;

    public override string ReferenceName => "Earthen Orbs";
    public override string Description => $"Create {orbCountIncrease} Earthen Orbs that permanently orbit you and have a {(ProcChance * 100f)}% chance to Knock Back enemies they hit";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override int orbCountIncrease => 3;
    protected override string SpecialOrbTag => "EarthenOrb";


    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), orbCountIncrease, ProcChance * 100f);
    }
    protected override void OnSpecialOrbHit(Attack attack, EnemyUnit enemy)
    {
        base.OnSpecialOrbHit(attack, enemy);
        enemy.Knockback(runManager.CharacterSheet.KnockbackPower * KNOCKBACK_MULTIPLIER);
    }
    protected override void AddSpecialToEffect(Attack orbital)
    {
        orbital.SetSprite(DisplayIcon, -1f);
        orbital.OverrideOriginalScale(2.7f);
    }
}
