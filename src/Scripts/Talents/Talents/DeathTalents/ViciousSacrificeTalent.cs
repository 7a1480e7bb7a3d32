/// <summary>
/// Each time the inherited helper-death proc fires, adds one point to both the character sheet's
/// attack damage and its bonus helper damage, and counts how many points it has added. When the
/// level manager reports the Night complete, it removes that count from both stats.
/// </summary>
public class ViciousSacrificeTalent : HelperDeathTalent
{
    private const int SUMMON_DAMAGE_TO_GAIN = 1;
    private int helperDamageAdded;
    public override string ReferenceName { get { return "Vicious Sacrifice"; } }
    public override string Description
    {
        get
        {
            return "Helpers have a " + (100f * ProcChance).ToString() + "% chance to grant " + (SUMMON_DAMAGE_TO_GAIN).ToString() + " Summon Damage until the end of the Night when dying";
        }
    }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float BaseProcChance { get { return 0.04f; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100f * ProcChance), (SUMMON_DAMAGE_TO_GAIN));
    }

    public override void Equip()
    {
        base.Equip();

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // One counter serves both stats because both always rise by the same step, and the reset
        // relies on that equality.
        helperDamageAdded += 1;

        runManager.CharacterSheet.AttackDamage += 1;

        runManager.CharacterSheet.BonusDamageOnAbilityHelpers += 1;
    }

    private void OnNightComplete()
    {
        // After four procs, both stats drop by 4 here and the counter returns to zero, so nothing
        // carries into the next Night.
        runManager.CharacterSheet.AttackDamage -= helperDamageAdded;
        runManager.CharacterSheet.BonusDamageOnAbilityHelpers -= helperDamageAdded;
        helperDamageAdded = 0;
    }
}
