/*
 * Runs a wizard challenge that disables game speed changes and speeds up the first night. When the
 * night phase first begins, the handler calls TimeSpeedUp three times and then unsubscribes.
 */
using UnityEngine;

public class TimeWizardChallenge : ChallengeData
{
    public override string ClassReference => "WizardClass";

    public override string IconReference => "Backtrack";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new TimeDilationTalent();
    }

    public override int MasteryCompletionRequirement => 20;

    public override System.Collections.Generic.List<Ability> AddedAbilities => new()
    {
        new BacktrackAbility(),
        new FireballAbility()
    };

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        // The handler is attached during loadout, so it is ready before any level phase begins.
        levelManager.GameSpeedChangeDisabled = true;
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
        {
            return;
        }
        // There are three calls in a row. Removing the listener right after means this happens
        // once, on the first night only, and later nights are left alone.
        levelManager.TimeSpeedUp();
        levelManager.TimeSpeedUp();
        levelManager.TimeSpeedUp();
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }
}
