/*
 * Runs a Summoner challenge in which the player's skull army is their life. One second into each
 * night, four skelebobs are summoned, one for each Direction value 0 to 3. Every Skelebob-tagged
 * helper then gets half movement speed, two extra hits and 1.5× size. During combat, each
 * destroyed helper triggers a recount of Skelebob and Skull helpers. The lowest count seen is
 * recorded, and the player is killed when the count reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class MyBabyBoysChallenge : ChallengeData
{
    public override string ClassReference => typeof(SummonerClass).ToString();
    public override string IconReference => "SummonSkelebob";
    public override string SkinReference => typeof(SkeletonKingSkin).ToString();

    public override int MasteryCompletionRequirement { get => 15; }

    public int LeastSkullsControlled = 100;

    public override List<Ability> AddedAbilities
    {
        get
        {
            var abilities = new List<Ability>();
            abilities.Add(new GigantifyAbility());
            abilities.Add(new CallOfTheHauntedAbility());
            return abilities;
        }
    }

    private SummonSkelebobAbility summonSkelebobAbility;
    private GameEventsManager gameEventsManager;
    private CombatManager combatManager;

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // Starts high each run so the first recount lowers it to the real value.
        LeastSkullsControlled = 100;
        gameEventsManager = Manager.Get<GameEventsManager>();
        combatManager = Manager.Get<CombatManager>();
        summonSkelebobAbility = new SummonSkelebobAbility();
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        combatManager.OnAttackDestroyed.AddListener(OnAttackDestroyed);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {

        if (level_phase != LevelPhase.NightInProgress)
            return;

        // The one-second delay runs the summoning after night has begun instead of at the instant
        // the phase is entered.
        gameEventsManager.AddTimedEvent(1).OnTimedEventEnded.AddListener(
            (TimedEvent timed_event) =>
            {
                for (int i = 0; i < 4; i++)
                {
                    summonSkelebobAbility.ForceUseFromDirection((Direction)i);
                }

                // Selected after summoning, so any Skelebob helper still alive from earlier, not
                // only the four new ones, receives the boost again.
                List<Helper> skelebobs = combatManager.ActiveHelpers.Where(h => h.Tags.Contains("Skelebob")).ToList();

                for (int i = 0; i < skelebobs.Count; i++)
                {
                    var helper = skelebobs[i];
                    helper.SetMovementSpeedRatioOverride(0.5f);
                    helper.BaseHits += 2;
                    helper.SetSizeOverride(helper.BaseScale * 1.5f);
                }
            }
        );
    }

    private void OnAttackDestroyed(Attack attack)
    {
        // Destructions outside combat are ignored, so clearing helpers between nights doesn't kill
        // the player.
        if (!levelManager.CombatInProgress)
            return;

        if (!(attack is Helper))
            return;

        // Counts helpers still active at this point, tagged either Skelebob or Skull.
        var skull_count = combatManager.ActiveHelpers.Where(h => h.Tags.Contains("Skelebob") || h.Tags.Contains("Skull")).Count();

        if (skull_count < LeastSkullsControlled)
            LeastSkullsControlled = skull_count;

        // With no skulls left the run ends in the player's death.
        if (skull_count <= 0)
            runManager.KillPlayer();
    }
}
