/// <summary>
/// After a parry knockback on an enemy completes, drops experience gems at the enemy's position
/// worth 25% of its experience value, then procs. The Enhancement text multiplies the percentage by
/// how many copies of this talent are held, so two copies show 50. Equip caches the loot manager
/// that the handler uses, so Equip must run before any parry event reaches the handler.
/// </summary>
public class TougheningUpTalent : Talent
{
    LootManager lootManager;

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override string ReferenceName => "Toughening Up";

    public override string Description => "When you Parry an enemy, you gain " + (ExperienceIncreaseRatio * 100f).ToString() + "% of the experience you would have recieved for killing them";

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, GetTalentCountOfThisTalent() * 100 * ExperienceIncreaseRatio);
        }
    }

    protected float ExperienceIncreaseRatio => 0.25f;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (ExperienceIncreaseRatio * 100f));
    }

    public override void Equip()
    {
        combatManager.OnParryKnockbackCompleted.AddListener(OnEnemyParried);
        lootManager = Manager.Get<LootManager>();
    }

    private void OnEnemyParried(EnemyUnit enemy_unit)
    {
        float experience = enemy_unit.ExperienceValue * ExperienceIncreaseRatio;
        lootManager.AddExperienceGemsToLocation(experience, enemy_unit.transform.position);
        ProcTalent();
    }

    public override void Unequip()
    {
    }
}
