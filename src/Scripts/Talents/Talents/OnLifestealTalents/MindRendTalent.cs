/// <summary>
/// Every lifesteal procs, since the chance is 1 and the count requirement is 1. Each proc drops
/// extra experience gems at the lifestolen unit, worth 20% of that unit's experience value. The
/// loot manager comes from Equip, which also runs the base listener setup.
/// </summary>
public class MindRendTalent : OnLifestealTalent
{
    public const float PROC_CHANCE = 1f;
    public const float EXPERIENCE_INCREASE_RATIO = 0.20f;

    private LootManager lootManager;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string ReferenceName { get { return "Mind Rend"; } }
    public override string Description
    {
        get
        {
            return "Lifestealing an enemy grants " + (EXPERIENCE_INCREASE_RATIO * 100f).ToString() + "% additional experience from that enemy";
        }
    }

    public override float ProcChance { get { return PROC_CHANCE; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EXPERIENCE_INCREASE_RATIO * 100f);
    }

    public override void Equip()
    {
        base.Equip();

        lootManager = Manager.Get<LootManager>();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The cast to EnemyUnit is used without a null check, so this depends on lifestolen units
        // always being enemies.
        EnemyUnit enemyLifestolen = mostRecentLifestolenUnit as EnemyUnit;
        // An enemy worth 10 experience drops 10 × 0.20 = 2 extra experience. The experience bonus
        // ratio is not applied here.
        float experienceToAdd = (float)enemyLifestolen.ExperienceValue * EXPERIENCE_INCREASE_RATIO;

        lootManager.AddExperienceGemsToLocation(experienceToAdd, enemyLifestolen.transform.position);
    }
}
