/*
 * Sets up a wizard challenge built around orbitals: four orbitals, slower basic attacks, a zero
 * floor on ability cost, and two orb abilities. ORB_COUNT feeds both the stat change and the first
 * positive line.
 */
using System.Collections.Generic;
using UnityEngine;

public class DizzyChallenge : ChallengeData
{
    private const float ATTACK_SPEED_REDUCTION = 0.5f;
    private const int ORB_COUNT = 4;

    public override string ClassReference => "WizardClass";

    public override string IconReference => "DorbleUp";

    public override int MasteryCompletionRequirement => 20;

    public override string SkinReference => typeof(BobbleHatSkin).ToString();

    protected override List<string> GetPositiveLines()
    {
        List<string> lines = base.GetPositiveLines();
        // Indexing lines[0] assumes the base list has at least one entry.
        lines[0] = string.Format(lines[0], ORB_COUNT);
        return lines;
    }

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();
        lines[0] = string.Format(lines[0], (50f).ToString());
        return lines;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new OrbReversalAbility(),
        new RingTheoryAbility()
    };

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        runManager.CharacterSheet.OrbitalCount = ORB_COUNT;
        // Dividing by 0.5 doubles the delay between attacks, so 1 becomes 2.
        runManager.CharacterSheet.TimeBetweenAttacks /= ATTACK_SPEED_REDUCTION;
        // Lowers the floor on ability cost to zero.
        runManager.CharacterSheet.AbsoluteMinimumAbilityCost = 0;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // The legendary pool drops this one talent type for the run.
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));
    }
}
