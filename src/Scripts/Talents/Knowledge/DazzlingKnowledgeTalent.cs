/// <summary>
/// On each level up, adds 1 basic attack damage and 0.1 bullet size, and tracks both totals so the
/// completed night can subtract them and reset the counters to zero.
/// </summary>
public class DazzlingKnowledgeTalent : OnLevelUpTalent
{
    private const int ATTACK_DAMAGE_INCREASE = 1;

    public const float BULLET_SIZE_INCREASE = 0.1f;

    /// <summary>
    /// Counts damage points added, so three level ups in one night mean 3 is taken away at night
    /// end.
    /// </summary>
    private int attackDamageAdded;

    private float bulletSizeAdded;

    // Properties
    public override string ReferenceName => "Dazzling Knowledge";

    public override string Description => $"On Level Up you gain {1} Basic Attack Damage until the end of the night";

    public override TalentRarity Rarity => TalentRarity.Epic;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 1);

    public override void Equip()
    {
        base.Equip();
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void Unequip()
    {
        base.Unequip();
        this.levelManager.OnNightComplete.RemoveListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        this.runManager.CharacterSheet.AttackDamage++;
        this.runManager.CharacterSheet.BulletSize += BULLET_SIZE_INCREASE;
        // Increased after the stats change, so the trackers match exactly what was put on the
        // character sheet.
        attackDamageAdded++;
        bulletSizeAdded += BULLET_SIZE_INCREASE;
    }

    private void OnDayComplete()
    {
        // Subtracts the tracked amounts instead of resetting to a base value, so gains from other
        // sources this night are kept.
        this.runManager.CharacterSheet.AttackDamage -= this.attackDamageAdded;
        this.runManager.CharacterSheet.BulletSize -= this.bulletSizeAdded;
        this.attackDamageAdded = 0;
        this.bulletSizeAdded = 0f;
    }
}
