using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rare talent that, on each ability use, has a 10% chance to create a ghost pistol in the current
/// direction.
/// </summary>
[TalentID("spectral_trigger")]
public class SpectralTriggerTalent : OnAbilityUseTalent
{
    const float PROC_CHANCE = 0.1f;

    public override string ReferenceName { get { return "Spectral Trigger"; } }

    /// <summary>
    /// The description reuses the localized text filled with the proc percentage.
    /// </summary>
    public override string Description { get { return GetLocalizedDescription(); } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * PROC_CHANCE);
    }

    /// <summary>
    /// The talent's display shows a ghost pistol element.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> profileGameplayElementsToDisplay = new List<GameplayElement>();
        profileGameplayElementsToDisplay.Add(new GhostPistolGameplayElement());
        return profileGameplayElementsToDisplay;
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override void ProcTalent(Ability ability)
    {
        // Random.value lies between 0 and 1, so only values up to 0.1 pass, about one use in ten.
        // Passing calls the base, which stores the ability and runs the parameterless proc.
        if (Random.value > PROC_CHANCE)
        { return; }
    
        base.ProcTalent(ability);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        BanditClass.CreateGhostPistolInCurrentDirection();
    }
}
