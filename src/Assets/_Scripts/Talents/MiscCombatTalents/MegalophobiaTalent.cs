/*
 * Gives each approaching enemy a chance to become feared, and that chance grows with the
 * character's bonus size.
 */
using UnityEngine;
using System.Collections.Generic;

public class MegalophobiaTalent : Talent
{
    const float BONUS_SIZE_PROC_SCALER = 0.1f;
    const float BASE_PROC_CHANCE = 0.1f;

    public override string ReferenceName => "Megalophobia";
    public override string Description => "Enemies have an " + (100 * procChance).ToString("0.0") + "% " + StringUtility.FormatTextToCalculation((100 * BASE_PROC_CHANCE).ToString() + " + " + (100 * BONUS_SIZE_PROC_SCALER).ToString() + "% of Bonus Size") + " chance to be " + StatusEffectsToDisplay()[0].Name + " when approaching you";
    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

    public override TalentRarity Rarity => TalentRarity.Epic;

    /// <summary>
    /// Without a run manager, only the base chance is used. Otherwise the chance is 0.1 plus 0.1
    /// times BonusCharacterSize, so a bonus size of 0.5 gives 0.15, shown as 15.0%.
    /// </summary>
    float procChance => runManager == null ? BASE_PROC_CHANCE : BASE_PROC_CHANCE + (BONUS_SIZE_PROC_SCALER * runManager.CharacterSheet.BonusCharacterSize);

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // Holds exactly one feared effect; the description strings use the name of the first
        // displayed effect.
        var to_return = new List<StatusEffect>();
        to_return.Add(new FearedStatusEffect());

        return to_return;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100 * procChance).ToString("0.0"), 100 * BASE_PROC_CHANCE, 100 * BONUS_SIZE_PROC_SCALER, StatusEffectsToDisplay()[0].Name);
    }

    public override void Equip()
    {
        combatManager.OnEnemyApproached.AddListener(OnEnemyApproached);
    }

    void OnEnemyApproached(EnemyUnit enemy_unit)
    {
        // Random.value lies between 0 and 1, so the roll passes with probability procChance, and a
        // chance of 1 or more always passes.
        if (Random.value > procChance)
            return;

        // A proc is counted only when the enemy actually accepted the effect.
        if (enemy_unit.TryAddStatusEffect(new FearedStatusEffect()))
            ProcTalent();
    }
}
