/// <summary>
/// On a lifesteal that passes the base chance and count checks and came from a Helper, that helper
/// gets one extra pierce and a 0.1 size increase.
/// </summary>
public class LifeLinkTalent : OnLifestealTalent
{
    public const float PROC_CHANCE = 0.25f;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string ReferenceName { get { return "Life Link"; } }
    public override string Description
    {
        get
        {
            return "Whenever a Helper causes you to lifesteal they have a " + (ProcChance * 100f).ToString() + "% chance to gain Maximum Health Points equal to the same amount (" + 5.ToString() + ")";
        }
    }

    public override float ProcChance { get { return PROC_CHANCE; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (ProcChance * 100f), 5);
    }

    /// <summary>
    /// The base random check runs first, so the helper test is reached only about 25% of the time.
    /// </summary>
    protected override bool CanProc()
    {
        if (!base.CanProc()) { return false; }

        if (mostRecentLifestealingAttack == null) { return false; }
        if (!(mostRecentLifestealingAttack is Helper)) { return false; }

        return true;
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        Helper helper = mostRecentLifestealingAttack as Helper;
        // CanProc has already checked the type, so this cast succeeds on the path where the talent
        // procs.
        if (helper == null) { return; }

        helper.SetPiercing(helper.Piercing + 1);

        // Each proc adds 0.1 through ApplySizeIncrease, so repeated lifesteals by the same helper
        // keep growing it.
        helper.ApplySizeIncrease(0.1f);
    }
}
