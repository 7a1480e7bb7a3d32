/*
 * Sets up a warrior challenge with a knight skin that trades player power for tougher enemies.
 * ApplyLoadoutSettings adds parry chance and experience bonus, and lowers attack damage by 2.
 * ApplyRunSettings raises enemy health and elite chance, and stretches the spawn interval. It also
 * subscribes a handler that adds 15% enemy bonus health after each completed night. The
 * description lines are filled with numbers that match these constants.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class ForHonorAndGloryChallenge : ChallengeData
{
    private const float PARRY_CHANCE = 0.25f;
    private const float EXPERIENCE_MULTIPLIER = 1f;
    private const float ENEMY_HEALTH_INCREASE = 0.75f;
    private const float ENEMY_HEALTH_PER_NIGHT_INCREASE = 0.15f;
    private const float ENEMY_SPAWN_RATE_REDUCTION = 0.35f;
    private const float ENEMY_ELITE_CHANCE = 0.25f;
    private const int ATTACK_DAMAGE_REDUCTION = 2;
    
    public override string ClassReference => "WarriorClass";
    public override string IconReference => "Vibranium";
    public override string SkinReference => typeof(KnightSkin).ToString();
    public override int MasteryCompletionRequirement => 20;

    protected override List<string> GetPositiveLines()
    {
        var text = base.GetPositiveLines();
        text[0] = string.Format(text[0], 25f);
        text[1] = string.Format(text[1], 100f);
        text[2] = string.Format(text[2], 35f);
        return text;
    }
    
    protected override List<string> GetNegativeLines()
    {
        var text = base.GetNegativeLines();
        text[0] = string.Format(text[0], 2);
        // The second placeholder gets 15, taken from the per-night constant × 100, so the text
        // follows any change to it.
        text[1] = string.Format(text[1], 75f, ENEMY_HEALTH_PER_NIGHT_INCREASE * 100);
        text[2] = string.Format(text[2], 25f);
        return text;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new LightningStrikeAbility()
    };

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        runManager.CharacterSheet.RawParryChance += PARRY_CHANCE;
        runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_MULTIPLIER;
        // Subtraction can take AttackDamage below 2 if the base value is small; nothing here
        // clamps it.
        runManager.CharacterSheet.AttackDamage -= ATTACK_DAMAGE_REDUCTION;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        
        levelManager.OnNightComplete.AddListener(OnNightComplete);
        levelManager.CurrentEnemyBonusHealthRatio += ENEMY_HEALTH_INCREASE;
        levelManager.EnemyEliteProbability += ENEMY_ELITE_CHANCE;
        // Dividing by 0.65 makes the interval longer, so a 1 s interval becomes about 1.54 s and
        // spawns run at 65% of their previous rate.
        levelManager.BaseTimeBetweenEnemySpawns /= (1 - ENEMY_SPAWN_RATE_REDUCTION);
    }

    private void OnNightComplete()
    {
        // Each night adds to the ratio; after three nights it sits 0.75 + 0.45 = 1.2 above its
        // pre-challenge value.
        levelManager.CurrentEnemyBonusHealthRatio += ENEMY_HEALTH_PER_NIGHT_INCREASE;
    }
}
