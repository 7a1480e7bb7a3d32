/// <summary>
/// Legendary talent that keeps an experience bonus in step with maximum health. RefreshBuff runs at
/// equip and on every max-health gain or loss, and recomputes the bonus from the current maximum.
/// </summary>
public class WellAgedTalent : Talent
{
    private const float BONUS_EXPERIENCE_GAIN = 0.1f;
    private const int HEALTH_REQUIREMENT = 10;
    private float amountAdded;

    public override string ReferenceName => "Well Aged";
    public override string Description => "You gain " + (BONUS_EXPERIENCE_GAIN * 100.0f).ToString() + "% Bonus Experience for every " + HEALTH_REQUIREMENT.ToString() + " Maximum Health you have";
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(MarathonChallenge);

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), BONUS_EXPERIENCE_GAIN * 100.0f, HEALTH_REQUIREMENT);
    }



    public override void Equip()
    {
        runManager.OnMaxHealthAdded.AddListener(RefreshBuff);
        runManager.OnMaxHealthRemoved.AddListener(RefreshBuff);
        RefreshBuff();
    }

    public override void Unequip()
    {
        runManager.OnMaxHealthAdded.RemoveListener(RefreshBuff);
        runManager.OnMaxHealthRemoved.RemoveListener(RefreshBuff);
    }

    private void RefreshBuff()
    {
        // Subtracting the last amount first makes each refresh replace the bonus rather than stack
        // it; at equip, amountAdded starts at 0.
        runManager.CharacterSheet.BaseExperienceBonusRatio -= amountAdded;

        // Integer division rounds down: 57 max health gives 5 multiples, so amountAdded is 0.5.
        int multiple = runManager.CharacterSheet.MaxHealthPoints / HEALTH_REQUIREMENT;
        amountAdded = BONUS_EXPERIENCE_GAIN * multiple;

        runManager.CharacterSheet.BaseExperienceBonusRatio += amountAdded;
    }
}
