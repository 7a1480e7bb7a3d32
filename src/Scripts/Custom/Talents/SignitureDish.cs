/*
 * Grants 10% bonus experience the first time each distinct status effect name is applied during a
 * night, with no cap, and removes the whole total when the night completes. Uniqueness is decided
 * by names, not by effect instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignitureDishTalent : Talent
{
    private const float BONUS_EXPERIENCE = 0.1f;

	private float bonusExperienceAdded = 0f;

    /// <summary>
    /// Holds the names seen this night; it is cleared at night end so that every effect can count
    /// again.
    /// </summary>
    private List<string> statusEffectsAppliedThisNight = new List<string>();

	public override string ReferenceName	=> "Signiture Dish";

    public override string Description		=> $"Every time you apply a unique Status Effect you gain {BONUS_EXPERIENCE * 100f}% Bonus Experience until the end of the Night";

    public override TalentRarity Rarity		=> TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BONUS_EXPERIENCE * 100f);
    }

    public override void Equip()
    {
        combatManager.OnStatusEffectApplied.AddListener(OnStatusEffectApplied);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnStatusEffectApplied(StatusEffect status_effect, EnemyUnit enemy)
    {
        // For example, applying Burning, then Frostbite, then Burning again gives two grants, 0.2
        // in total.
        if (statusEffectsAppliedThisNight.Contains(status_effect.Name))
            return;

        bonusExperienceAdded += BONUS_EXPERIENCE;

        runManager.CharacterSheet.BaseExperienceBonusRatio += BONUS_EXPERIENCE;

        statusEffectsAppliedThisNight.Add(status_effect.Name);
    }

    private void OnNightComplete()
    {
        // Subtracts only what this talent added, then clears the list.
        runManager.CharacterSheet.BaseExperienceBonusRatio -= bonusExperienceAdded;
        bonusExperienceAdded = 0f;

        statusEffectsAppliedThisNight.Clear();
    }
}
