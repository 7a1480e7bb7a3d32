/// <summary>
/// Rare talent that grants two random common talents on equip. It grants two more once luck reaches
/// 1.0, checking at equip time and on each luck update.
/// </summary>
[TalentID("tarot_card")]
public class TarotCardTalent : Talent
{
    const int COMMON_TALENTS_TO_ADD = 2;
    const float LUCK_REQUIREMENT = 1.0f;

    /// <summary>
    /// Guards the bonus so it is granted only once, even though the luck listener stays subscribed.
    /// </summary>
    bool bonusApplied = false;

    public override string ReferenceName { get { return "Tarot Card"; } }

    public override string Description
    {
        get
        {
            string profileDescription = "Learn " + COMMON_TALENTS_TO_ADD.ToString() + " Random Common Talents (including Cash Out), when you have at least 100% Luck you learn " + COMMON_TALENTS_TO_ADD.ToString() + " more";
            return profileDescription;
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), COMMON_TALENTS_TO_ADD, COMMON_TALENTS_TO_ADD);
    }

    public override void Equip()
    {
        runManager.CharacterClass.AddRandomCommonTalents(COMMON_TALENTS_TO_ADD);
        runManager.CharacterSheet.OnLuckUpdated.AddListener(RefreshBonus);

        // An immediate check grants the bonus at once when luck is already at or above 1.0.
        RefreshBonus();
    }

    void RefreshBonus()
    {
        if (bonusApplied)
        { return; }

        // The comparison is inclusive, so luck rising from 0.95 to exactly 1.0 triggers the bonus.
        if (runManager.CharacterSheet.Luck >= LUCK_REQUIREMENT)
        {
            bonusApplied = true;

            runManager.CharacterClass.AddRandomCommonTalents(COMMON_TALENTS_TO_ADD);

            ProcTalent();
        }
    }
}
