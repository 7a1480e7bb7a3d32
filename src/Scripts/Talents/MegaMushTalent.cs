/// <summary>
/// Legendary talent that grants extra Size and Attack Damage at the start of each Night and keeps
/// them until the player takes damage from another source. buffApplied guards ApplyBuff and
/// RemoveBuff, so the bonus is added at most once and removed only if present. A hit mid-Night
/// clears the bonus, and the next NightInProgress phase restores it.
/// </summary>
public class MegaMushTalent : Talent
{
    private const float SIZE_INCREASE_RATIO = 0.35f;
    private const int ATTACK_DAMAGE_INCREASE = 5;
    private bool buffApplied;

    public override string ReferenceName => "Mega Mush";
    public override string Description => "Your Size (and Range) is increased by " + (SIZE_INCREASE_RATIO * 100.0f).ToString() + "% and your Attack Damage is increased by " + ATTACK_DAMAGE_INCREASE.ToString() + " until you are hit (refreshing each Night)" + StringUtility.FormatTextToReferenceStyle("Just what I needed!");
    public override TalentRarity Rarity => TalentRarity.Legendary;
    /// <summary>
    /// The enhancement is shown only while the buff is active.
    /// </summary>
    public override bool HasEnhancement => buffApplied;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), SIZE_INCREASE_RATIO * 100.0f, ATTACK_DAMAGE_INCREASE);
    }




    // Methods
    public override void Equip()
    {
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        runManager.OnPlayerDamageTakenNonSelfInflicted.AddListener(OnPlayerDamageTaken);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
        {
            return;
        }

        // If the player was not hit during the previous Night, the buff is still on; this check
        // stops it from stacking a second time.
        if (!buffApplied)
        {
            ApplyBuff();
        }
    }

    private void OnPlayerDamageTaken()
    {
        if (buffApplied)
        {
            RemoveBuff();
        }
    }

    private void ApplyBuff()
    {
        ProcTalent();
        runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_INCREASE;
        runManager.CharacterSheet.CharacterSize += SIZE_INCREASE_RATIO;
        buffApplied = true;
    }

    private void RemoveBuff()
    {
        runManager.CharacterSheet.AttackDamage -= ATTACK_DAMAGE_INCREASE;
        runManager.CharacterSheet.CharacterSize -= SIZE_INCREASE_RATIO;
        buffApplied = false;
    }
}
