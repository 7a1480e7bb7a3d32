/*
 * Grants bonus experience on each ability use, in 2% steps up to 20%, and removes exactly the
 * amount it added when the night completes. The running total in experienceRatioAdded ties the
 * proc and the night reset together.
 */
using UnityEngine;

public class RestoreTalent : OnAbilityUseTalent
{
	private const float EXPERIENCE_TO_ADD = 0.02f;
    private const float MAXIMUM_EXPERIENCE = 0.2f;

    /// <summary>
    /// Sum this talent added to BaseExperienceBonusRatio during the current night; it is subtracted
    /// and zeroed at night end.
    /// </summary>
    private float experienceRatioAdded = 0f;

    public override string ReferenceName		=> "Refine";

    public override string Description			=> $"Whenever you use an Ability you gain {EXPERIENCE_TO_ADD * 100f}% Bonus Experience until the end of the Night (Up to a Maximum of {MAXIMUM_EXPERIENCE * 100f}%)";

    public override TalentRarity Rarity			=> TalentRarity.Rare;

    protected override bool activateFromTalentUses	=> true;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EXPERIENCE_TO_ADD * 100f, MAXIMUM_EXPERIENCE * 100f);
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnNightComplete.AddListener(OnNightComplete);
	}

    public override void ProcTalent()
    {
        // The tolerance is half a step and absorbs float drift. After ten procs the total is about
        // 0.2, and any further procs return early until the reset.
        if (Mathf.Abs(experienceRatioAdded - MAXIMUM_EXPERIENCE) < 0.01f)
            return;

        base.ProcTalent();

        experienceRatioAdded += EXPERIENCE_TO_ADD;

        runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_TO_ADD;
    }

    private void OnNightComplete()
    {
        // Removes only this talent's share, leaving experience bonuses from other sources in
        // place.
        runManager.CharacterSheet.BaseExperienceBonusRatio -= experienceRatioAdded;
        experienceRatioAdded = 0f;
    }
}
