/*
 * Rare talent with two parts. On equip it listens for level phases and spawns one Gravestone each
 * time the NightInProgress phase starts. It also inherits an attack-tag requirement that procs and
 * removes a 5% lifesteal chance bonus. ProcTalent and RemoveProc change the shared CharacterSheet
 * value by the same amount, so a proc followed by its removal leaves it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraveCircumstancesTalent : AttackTagRequirementTalent
{
    private const float LIFESTEAL_TO_GAIN = 0.05f;
    private const int GRAVESTONES_TO_SPAWN = 1;
    /// <summary>
    /// This instance is kept only to supply the Decay name for the localized text.
    /// </summary>
    private DecayStatusEffect decay = new DecayStatusEffect();

    public override string ReferenceName
    {
        get
        {
            return "Grave Circumstances";
        }
    }

    public override string Description
    {
        get
        {
            // The base description is spliced between the two fixed fragments.
            return "Spawn a Gravestone at the start of each night."
                + base.Description + "you gain "
                + (LIFESTEAL_TO_GAIN * 100).ToString() + "% chance to lifesteal";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplay_elements = new List<GameplayElement>();
        gameplay_elements.Add(new GravestonesGameplayElement());
        return gameplay_elements;
    }

    protected override string GetLocalizedDescription()
    {
        // The format arguments are, in order, the inherited CountRequired, 5 (for 0.05), and the
        // Decay name.
        string output = string.Format(base.GetLocalizedDescription(), CountRequired, (LIFESTEAL_TO_GAIN*100f), decay.Name);
        return output;
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Adds 0.05 lifesteal chance. RemoveProc subtracts exactly this.
        runManager.CharacterSheet.GetLifestealChance += LIFESTEAL_TO_GAIN;
    }

    protected override void RemoveProc()
    {
        base.RemoveProc();
        runManager.CharacterSheet.GetLifestealChance -= LIFESTEAL_TO_GAIN;
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        // Phases other than the start of a night are ignored.
        if (level_phase != LevelPhase.NightInProgress)
            return;
        SummonerClass.SpawnGravestonesInSequence(GRAVESTONES_TO_SPAWN);
    }

    public override void Unequip()
    {
        // The base unequip runs before the phase listener is removed, mirroring Equip's order.
        base.Unequip();
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }
}
