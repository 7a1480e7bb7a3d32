/*
 * Spends all of the player's current Rage to grow the character for a duration that lengthens with
 * the Rage spent. A buff sprite shows for the duration and switches to warning mode 1.5 seconds
 * before the end. The size bonus is added on cast, and the end event subtracts the same constant.
 * The amount spent is added to ResourceUsedOnLastUse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class BulkUnleashedAbility : Ability
{
    private const float SIZE_INCREASE = 0.5f;
    private const float BUFF_DURATION = 3f;
    private const int RAGE_REQUIREMENT = 10;
    private const float BASE_BONUS_DURATION_PER_RAGE = 1f;

    public override string ReferenceName { get => "Bulk Unleashed"; }
    public override string Description => "Use all remaining Rage to increase your Size by " + SIZE_INCREASE*100 + "% for " + BUFF_DURATION + " seconds\n\n(duration is increased by "+ bonusDurationPerRage + " seconds per "+ RAGE_REQUIREMENT + " Rage used)";
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), SIZE_INCREASE*100, BUFF_DURATION, bonusDurationPerRage, RAGE_REQUIREMENT);
	public override int BaseCost => RAGE_REQUIREMENT;
    public override float BaseCooldown => 45;

    public Color BuffLightColor => Color.magenta;
    private float bonusDurationPerRage
	{
        get
		{
            // Outside a run this is 1. In a run it is 1 plus the sheet's per-Rage bonus, granted
            // once per RAGE_REQUIREMENT Rage rather than per single point.
            return runManager == null ? BASE_BONUS_DURATION_PER_RAGE : 1f+ runManager.CharacterSheet.UnleashedAbilityBonusTimePerRageCost;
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
        int damage = runManager.CharacterSheet.AttackDamage;

        runManager.CharacterSheet.CharacterSize += SIZE_INCREASE;

        playerUnit.ActivateBuffSprite(BuffLightColor, ID);

        int resourceCost = runManager.PlayerInstance.CurrentResourceValue;

        runManager.PlayerInstance.UseResource(resourceCost);

        ResourceUsedOnLastUse += resourceCost;

        // Integer division drops partial steps. Example: 27 Rage with a sheet bonus of 0.5 gives
        // 27/10 = 2 steps × 1.5 = 3 seconds, so the duration is 6s and the warning fires at 4.5s.
        float bonusDuration = (resourceCost / RAGE_REQUIREMENT) * bonusDurationPerRage;
        float duration = BUFF_DURATION + bonusDuration;

        gameEventsManager.AddTimedEvent(duration - 1.5f).OnTimedEventEnded.AddListener(timed_event => {
            playerUnit.SetBuffSpriteWarningMode(ID, true);
        });

        TimedEvent timedEvent = gameEventsManager.AddTimedEvent(duration);
        // The attack damage read at cast time travels with the end event.
        timedEvent.AssociatedValues.Add(damage);

        timedEvent.OnTimedEventEnded.AddListener(timed_event =>
        {
            runManager.CharacterSheet.CharacterSize -= SIZE_INCREASE;
            playerUnit.DeactivateBuffSprite(ID);
        });
    }
}
