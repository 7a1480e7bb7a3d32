/*
 * On each level up, lowers the ability cooldown ratio by 2% of its current value, capped at a flat
 * 0.02. The cuts are added back when the night completes.
 */
using UnityEngine;

public class MysticKnowledgeTalent : OnLevelUpTalent
{
    private const float COOLDOWN_REDUCTION_INCREASE = 0.02f;

    private float cooldownRatioRemoved;

    // Properties
    public override string ReferenceName => "Mystic Knowledge";

    public override string Description => $"On Level Up you gain {2f}% Cooldown Reduction until the end of the night";

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), COOLDOWN_REDUCTION_INCREASE * 100f);

    public override void Equip()
    {
        base.Equip();
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void Unequip()
    {
        base.Unequip();
        this.levelManager.OnNightComplete.RemoveListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // At a ratio of 1.0 the cut is 0.02, and at 0.98 it is 0.0196; at 1.5 the product would be
        // 0.03, so it is capped to 0.02.
        var cooldownReduction = Mathf.Min(this.runManager.CharacterSheet.AbilityCooldownRatio * COOLDOWN_REDUCTION_INCREASE, COOLDOWN_REDUCTION_INCREASE);
        this.runManager.CharacterSheet.AbilityCooldownRatio -= cooldownReduction;
        this.cooldownRatioRemoved += cooldownReduction;
    }

    private void OnDayComplete()
    {
        // Adds back the sum of the night's cuts and resets it to zero, so the next night starts
        // from nothing.
        this.runManager.CharacterSheet.AbilityCooldownRatio += this.cooldownRatioRemoved;
        this.cooldownRatioRemoved = 0f;
    }
}
