/*
 * On each final-shot trigger, rolls a 20% chance; on success it creates a ghost pistol facing the
 * current direction, then runs the base proc.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhastlyShotTalent : OnFinalShotTalent
{
    const float PROC_CHANCE = .2f;
    public override string ReferenceName => "Ghastly Shot";

    public override string Description => GetLocalizedDescription();

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> effects = new List<GameplayElement>();
        effects.Add(new GhostPistolGameplayElement());
        return effects;
    }

    public override void ProcTalent()
    {
        // On a first-strike trigger, this roll stacks with the 20% first-strike roll, giving 0.2 ×
        // 0.2 = 4%; base.ProcTalent runs only on success.
        if (Random.value > PROC_CHANCE) return;
        BanditClass.CreateGhostPistolInCurrentDirection();
        base.ProcTalent();
    }
}
