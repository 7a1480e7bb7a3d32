/*
 * Activates every other ability in the character sheet's list in turn. The first one fires at
 * once, and each later one fires DELAY_PER_ABILITY seconds after the previous one through a timed
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GrimoireAbility : Ability
{
    private const float DELAY_PER_ABILITY = 0.25f;

    public override string ReferenceName { get => "Grimoire"; }
    public override string Description => "Consume all remaining Magic Points to use all other Abilities without putting them on Cooldown";
    /// <summary>
    /// Outside a run the cost reads 25. In a run it equals the player's current resource, so using
    /// it spends the whole pool.
    /// </summary>
    public override int BaseCost => runManager == null ? 25 : runManager.PlayerInstance.Resource.CurrentValue;
    public override float BaseCooldown => 30;

    protected override void Cast()
    {
        float delay = 0f;

        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            Ability ability = runManager.CharacterSheet.AbilityList[i];

            if(ability != this)
			{
                if(delay <= 0f)
				{
                    ability.Activate(true, false, false);
				}
                else
				{
                    TimedEvent timedEvent = gameEventsManager.AddTimedEvent(delay);
                    timedEvent.OnTimedEventEnded.AddListener(timed_event => {
                        ability.Activate(true, false, false);
                    });
                }

                // Example: the list [A, Grimoire, B, C] activates A at 0s, B at 0.25s and C at
                // 0.5s. Skipping itself does not advance the delay.
                delay += DELAY_PER_ABILITY;
            }
        }
    }
}
