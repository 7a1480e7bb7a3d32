/*
 * Sets up a warrior challenge that trades attack speed for experience as nights pass.
 * ApplyRunSettings subscribes OnNightComplete. Each completed night multiplies the time between
 * attacks by 1.08 and adds 0.1 to the base experience bonus. The description lines show the
 * matching 8 and 10.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class MarathonChallenge : ChallengeData
{
    private const float ATTACK_SPEED_REDUCTION_PER_NIGHT = 0.08f;
    private const float EXPERIENCE_BONUS_PER_NIGHT = 0.1f;
    
    public override string ClassReference => "WarriorClass";
    public override string IconReference => "CriticalTiming";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new WellAgedTalent();
    }

    public override int MasteryCompletionRequirement => 20;
    
    protected override List<string> GetNegativeLines()
    {
        var text = base.GetNegativeLines();
        // 100 × 0.08 puts 8 into the first negative line.
        text[0] = string.Format(text[0], 100 * ATTACK_SPEED_REDUCTION_PER_NIGHT);
        return text;
    }

    protected override List<string> GetPositiveLines()
    {
        var text = base.GetPositiveLines();
        text[0] = string.Format(text[0], 100 * EXPERIENCE_BONUS_PER_NIGHT);
        return text;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new AxeTossAbility()
    };

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }
    
    private void OnNightComplete()
    {
        // The attack slowdown compounds: after three nights the time between attacks is 1.08³ ≈
        // 1.26 times the original. The experience bonus grows linearly by 0.3 over the same
        // nights.
        runManager.CharacterSheet.TimeBetweenAttacks *= (1 + ATTACK_SPEED_REDUCTION_PER_NIGHT);
        runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_BONUS_PER_NIGHT;
    }
}
