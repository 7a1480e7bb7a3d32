/// <summary>
/// When the inherited helper-death proc fires, spawns experience gems where the most recently dying
/// helper stands. It fetches the loot manager in Equip, so a proc before Equip has no manager to
/// call.
/// </summary>
public class WorthySacrificeTalent : HelperDeathTalent
{
    private LootManager lootManager;

    public override string ReferenceName { get { return "Worthy Sacrifice"; } }
    public override string Description
    {
        get
        {
            return "Helpers have a " + (ProcChance * 100f).ToString() + "% chance to drop experience gems when dying in combat";
        }
    }

    public override float BaseProcChance { get { return 0.03f; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (ProcChance * 100f));
    }

    private float worthySacrificeExperienceMultiplier = 2f;

    public override void Equip()
    {
        base.Equip();

        lootManager = Manager.Get<LootManager>();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        Helper helper = mostRecentlyProccingHelper;
        // Helpers without an enemy basis count as worth 1 experience. A basis worth 3 with a bonus
        // ratio of 1.5 yields 3 × 1.5 × 2 = 9 experience in gems.
        float experience = helper.EnemyBasis != null ? helper.EnemyBasis.ExperienceValue : 1f;

        lootManager.AddExperienceGemsToLocation(experience * runManager.GetExperienceBonusRatio() * worthySacrificeExperienceMultiplier, helper.transform.position);
    }
}
