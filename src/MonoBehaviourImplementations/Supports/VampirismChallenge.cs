using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Summoner challenge. Abilities cool down faster, but basic attacks and resource ticks slow down
/// and the maximum resource is removed.
/// </summary>
public class VampirismChallenge : ChallengeData
{
    private const float COOLDOWN_REDUCTION_RATIO = 0.5f;
    private const float SUMMON_SPEED_REDUCTION_RATIO = 0.5f;
    public override string ClassReference => "SummonerClass";

    // This is the key to whatever icon you want to use in the mastery challenge menu and wherever the mastery
    // challenges show up
    public override string IconReference => "Bloodlust";

    public override string SkinReference => typeof(VampireSkin).ToString();
    public override int MasteryCompletionRequirement => 15;
    
    protected override List<string> GetPositiveLines()
    {
        var text = base.GetPositiveLines();
        // Replace {0} with 50
        text[1] = string.Format(text[1], 50f);
        return text;
    }
    
    protected override List<string> GetNegativeLines()
    {
        var text = base.GetNegativeLines();
        // Replace {0} with 50 for the third line
        text[2] = string.Format(text[2], 50f);
        return text;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new SummonLilBlobAbility()
    };

    public override List<(Type, int)> AddedTalentTypes => new()
    {
        (typeof(HemomancyTalent), 1)
    };

        public override void ApplyLoadoutSettings()
        {
            base.ApplyLoadoutSettings();
            // This is an assignment, not a multiplication. The ratio becomes exactly 0.5 no matter
            // what earlier modifiers set.
            runManager.CharacterSheet.AbilityCooldownRatio = (0.5f);
            // Adding half of the value multiplies it by 1.5, for example 1 s becomes 1.5 s.
            runManager.CharacterSheet.TimeBetweenAttacks +=
                (runManager.CharacterSheet.TimeBetweenAttacks * 0.5f); // Slow down basic attack speed significantly
            // Doubling the tick interval halves how often resource regenerates.
            runManager.CharacterSheet.rawTimeBetweenResourceTicks *= 2f;
        }

        public override void ApplyRunSettings()
        {
            base.ApplyRunSettings();

            // The whole current maximum is passed in, so the player starts this run with no
            // maximum resource.
            runManager.RemoveMaxResource(
                runManager.PlayerInstance.Resource.MaximumValue,
                true
            ); // Eat away all resources
        }
    }
