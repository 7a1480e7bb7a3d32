/*
 * Once activated, waits for the level's Countdown phase. It then cuts the vision range to 0.6 and
 * turns the lane lights off. After that it unsubscribes, so the change is applied only once.
 */
using UnityEngine;

public class LightsOutHex : Hex
{
    private EnvironmentManager environmentManager;
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string RepresentativeTalentIcon => "VisionUp";

    public override void Activate()
    {
        base.Activate();
        tg.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.Countdown)
        {
            return;
        }
        
        // The environment manager is fetched only when needed, not in Activate.
        environmentManager = Manager.Get<EnvironmentManager>();
        environmentManager.SetVisionRange(0.6f);
        environmentManager.SetLaneLightsDisabled();
        // Removing the listener after the first countdown stops this from being reapplied in later
        // phases.
        tg.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }
}
