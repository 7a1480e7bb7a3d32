/*
 * Spends all current Rage to guarantee parries for a duration that grows with each whole
 * RAGE_REQUIREMENT step of Rage spent. A buff sprite shows for the duration and turns to warning
 * mode 1.5 seconds before expiry. When the end event fires, it sets ParryIsGuarenteed back to
 * false and removes the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class FrenzyAbility : Ability
{
    private const float BUFF_DURATION = 3f;
    private const int RAGE_REQUIREMENT = 10;
    private const float BASE_BONUS_DURATION_PER_RAGE = 1f;

    public override string ReferenceName { get => "Guardian Unleashed"; }
    public override string Description => "Use all remaining Rage to set your Parry Chance to 100% for " + BUFF_DURATION +" seconds"+ "\n\n(duration is increased by " + bonusDurationPerRage + " seconds per " + RAGE_REQUIREMENT + " Rage used)";
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), BUFF_DURATION, bonusDurationPerRage, RAGE_REQUIREMENT);
	public override int BaseCost => RAGE_REQUIREMENT;
    public override float BaseCooldown => 45;

    /// <summary>
    /// Averaging red (1,0,0,1) and yellow (1,1,0,1) gives (1,0.5,0,1).
    /// </summary>
    public Color BuffLightColor => (Color.red + Color.yellow) / 2f;//Orange

    private float bonusDurationPerRage
    {
        get
        {
            return runManager == null ? BASE_BONUS_DURATION_PER_RAGE : 1f + runManager.CharacterSheet.UnleashedAbilityBonusTimePerRageCost;
        }
    }

    public override List<string> GetTagsToAdd()
    {
        List<string> tagsToAdd = base.GetTagsToAdd();
        tagsToAdd.Add("Unleashed");
        return tagsToAdd;
    }

    protected override void Cast()
    {
        runManager.CharacterSheet.ParryIsGuarenteed = true;

        playerUnit.ActivateBuffSprite(BuffLightColor, ID);

        int resourceCost = runManager.PlayerInstance.CurrentResourceValue;

        runManager.PlayerInstance.UseResource(resourceCost);

        ResourceUsedOnLastUse += resourceCost;

        // Example: 14 Rage with no sheet bonus gives 14/10 = 1 step, so the duration is 3 + 1 = 4
        // seconds and the warning comes at 2.5 seconds.
        float bonusDuration = (resourceCost / RAGE_REQUIREMENT) * bonusDurationPerRage;
        float duration = BUFF_DURATION + bonusDuration;

        // With no bonus steps this warning fires 1.5 seconds after the cast.
        gameEventsManager.AddTimedEvent(duration - 1.5f).OnTimedEventEnded.AddListener(timed_event => {
            playerUnit.SetBuffSpriteWarningMode(ID, true);
        });

        gameEventsManager.AddTimedEvent(duration).OnTimedEventEnded.AddListener(timed_event =>
        {
            runManager.CharacterSheet.ParryIsGuarenteed = false;
            playerUnit.DeactivateBuffSprite(ID);
        });
    }
}
