/*
 * Sets up an archer challenge built around very fast, very weak attacks. Loadout setup fixes
 * attack damage at 1, starts the attack interval at 0.25 and lets it fall as low as 0.01. It also
 * shrinks bullets and the character and halves the basic attack volume. The run adds the
 * quick-fire ability and an enemy speed-up bonus paired with 10.
 */
using System;
using System.Collections.Generic;

public class FasterThanLightChallenge : ChallengeData {
    private const float MIN_ATTACK_SPEED = 0.01f;
    private const int ATTACK_DAMAGE = 1;

    public override string ClassReference => nameof(ArcherClass);

    public override int MasteryCompletionRequirement => 15;

    protected override Talent GenerateChallengeRewardTalent() => new VortechTimecrackerTalent();

    public override string IconReference => "AttackSpeedUp";

    protected override List<string> GetPositiveLines() {
        List<string> texts = base.GetPositiveLines();
        // The attack-speed floor fills the second positive line; the first is left as the base
        // provides it.
        texts[1] = string.Format(texts[1], MIN_ATTACK_SPEED);
        return texts;
    }

    protected override List<string> GetNegativeLines() {
        List<string> texts = base.GetNegativeLines();
        texts[0] = string.Format(texts[0], ATTACK_DAMAGE);
        return texts;
    }

    /// <summary>
    /// Pairs the EnemySpeedUp bonus type with the value 10.
    /// </summary>
    public override List<(Type, int)> AddedEnemyBonusTypes => new() { (typeof(EnemySpeedUp), 10) };
    public override List<Ability> AddedAbilities => new() { new QuickFireAbility() };

    public override void ApplyLoadoutSettings() {
        base.ApplyLoadoutSettings();

        runManager.CharacterSheet.AttackDamage = ATTACK_DAMAGE;
        runManager.CharacterSheet.TimeBetweenAttacks = 0.25f;
        runManager.CharacterSheet.AbsoluteMinimumTimeBetweenAttacks = MIN_ATTACK_SPEED;
        runManager.CharacterSheet.BulletSize = 0.4f;
        runManager.CharacterSheet.BasicAttackVolumeMultiplier = 0.5f;
        runManager.CharacterSheet.MinimumCharacterSize = 0.75f;
        runManager.CharacterSheet.CharacterSize = 0.75f;
    }
}
