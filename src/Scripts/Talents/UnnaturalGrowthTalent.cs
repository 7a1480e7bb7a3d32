/// <summary>
/// Legendary talent that raises the hit-point ratios of ability and basic helpers by 0.5. It also
/// cuts the helper movement speed ratio by a quarter of its value at equip time. Unequip reverses
/// both changes.
/// </summary>
public class UnnaturalGrowthTalent : Talent
{
    private const float HELPER_HEALTH_INCREASE_RATIO = 0.5f;
    private const float HELPER_MOVEMENT_SPEED_REDUCTION_RATIO = 0.25f;
    /// <summary>
    /// Keeps the exact amount subtracted, so Unequip adds back that same value even if the ratio
    /// was changed elsewhere in between.
    /// </summary>
    private float speedRemoved;

    public override string ReferenceName => "Unnatural Growth";
    public override string Description => "Increase the Health Points of all Helpers by " + (HELPER_HEALTH_INCREASE_RATIO * 100.0f).ToString() + "% and decrease their movement speed by " + (HELPER_MOVEMENT_SPEED_REDUCTION_RATIO * 100.0f).ToString() + "%" + StringUtility.FormatTextToReferenceStyle("Slow and Steady Wins the Run");
    public override TalentRarity Rarity => TalentRarity.Legendary;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), HELPER_HEALTH_INCREASE_RATIO * 100.0f, HELPER_MOVEMENT_SPEED_REDUCTION_RATIO * 100.0f);
    }




    // Methods
    public override void Equip()
    {
        runManager.CharacterSheet.BonusHitsOnAbilityHelpersRatio += HELPER_HEALTH_INCREASE_RATIO;
        runManager.CharacterSheet.BonusHitsOnBasicHelpersRatio += HELPER_HEALTH_INCREASE_RATIO;

        // At a ratio of 1.0 this removes 0.25, leaving 0.75; at 1.2 it removes 0.3.
        speedRemoved = runManager.CharacterSheet.HelperMovementSpeedRatio * HELPER_MOVEMENT_SPEED_REDUCTION_RATIO;
        runManager.CharacterSheet.HelperMovementSpeedRatio -= speedRemoved;
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.BonusHitsOnAbilityHelpersRatio -= HELPER_HEALTH_INCREASE_RATIO;
        runManager.CharacterSheet.BonusHitsOnBasicHelpersRatio -= HELPER_HEALTH_INCREASE_RATIO;

        runManager.CharacterSheet.HelperMovementSpeedRatio += speedRemoved;
    }
}
