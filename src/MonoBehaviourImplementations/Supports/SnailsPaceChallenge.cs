/*
 * Sets up a summoner challenge that rewards ShellyShellsTalent and adds Gigantify plus three
 * helper talent types. ApplyLoadoutSettings gives basic helpers 2 extra hits, halves projectile
 * speed, scales bullet size by 1.25 and multiplies the time between attacks by 1.4.
 * ApplyRunSettings sets the level's testing elite trait to Gigantic with probability 1. The
 * description lines are filled with 10 and 40.
 */
using System;
using System.Collections.Generic;
using Febucci.UI;
using Febucci.UI.Core;
using Febucci.UI.Core.Parsing;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SnailsPaceChallenge : ChallengeData
{
    private const int SNAIL_EXTRA_HITS = 2;
    private const float SUMMON_SPEED_REDUCTION = 0.4f;
    private const float PROJECTILE_SPEED_MULTIPLIER = 0.5f;
    private const float BULLET_SIZE_MULTIPLIER = 1.25f;

    public override string ClassReference => "SummonerClass";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new ShellyShellsTalent();
    }

    public override string IconReference => "FlameHelper";
    public override int MasteryCompletionRequirement => 20;

    protected override List<string> GetPositiveLines()
    {
        // Only the second positive line has a placeholder filled here, so the list needs at least
        // two entries.
        List<string> text = base.GetPositiveLines();
        // Replace {0} with 10
        text[1] = string.Format(text[1], 10);
        return text;
    }

    protected override List<string> GetNegativeLines()
    {
        // The first negative line shows 40, matching SUMMON_SPEED_REDUCTION × 100.
        List<string> text = base.GetNegativeLines();
        // Replace {0} with 40
        text[0] = string.Format(text[0], 40f);
        return text;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new GigantifyAbility()
    };

    public override List<(Type, int)> AddedTalentTypes => new()
    {
        (typeof(BombHelperTalent), 1),
        (typeof(FlameHelperTalent), 1),
        (typeof(BlightShellTalent), 1)
    };
    
    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        runManager.CharacterSheet.BonusHitsOnBasicHelpers += SNAIL_EXTRA_HITS;
        runManager.CharacterSheet.ProjectileSpeed *= PROJECTILE_SPEED_MULTIPLIER;
        runManager.CharacterSheet.BulletSize *= BULLET_SIZE_MULTIPLIER;
        // A 1 s interval becomes 1.4 s; because this is a multiplication, it scales any changes
        // already made to the loadout.
        runManager.CharacterSheet.TimeBetweenAttacks *= 1 + SUMMON_SPEED_REDUCTION;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // Both testing fields are set together, and how they shape spawns is up to the level
        // manager.
        levelManager.TestingEliteTrait = EliteTraitType.Gigantic;
        levelManager.TestingEliteProbability = 1f;
    }
}
