/*
 * Builds a wizard challenge that tilts talent offers toward rare talents. It adds an elite-chance
 * enemy bonus and a fireball ability, then changes the character sheet, the enemy lists and the
 * rare and legendary pools. Each override calls the base version first and then adjusts what it
 * set up.
 */
using System.Collections.Generic;using System.Linq;
using System;

public class CurseOfLuckChallenge : ChallengeData
{
    public override string ClassReference => "WizardClass";

    public override int MasteryCompletionRequirement => 5;

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new TheTwoRingTalent();
    }

    public override string IconReference => "LuckUp";

    public override List<(Type, int)> AddedEnemyBonusTypes => new()
    {
        (typeof(ScalingEnemyEliteChanceIncrease), 5)
    };

    public override List<Ability> AddedAbilities => new()
    {
        new FireballAbility()
    };

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        // Adding 100000 swamps any earlier value of the rare modifier. The ability modifier is cut
        // to a tenth, so 1 becomes 0.1.
        runManager.CharacterSheet.RareTalentProbabilityModifier += 100000f;
        runManager.CharacterSheet.AbilityTalentProbabilityModifier /= 10f;
        runManager.CharacterSheet.NonCommonTalentCostIncrease += 1;
        // FirstOrDefault gives null when no unlockable spawn holds a Rat. The spawn it finds is
        // removed from both the unlockable and the locked lists.
        EnemySpawn enemySpawn = levelManager.UnlockableEnemies.FirstOrDefault((EnemySpawn e) => e.Enemy is Rat);
        levelManager.UnlockableEnemies.Remove(enemySpawn);
        levelManager.LockedEnemies.Remove(enemySpawn);
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        // For this run, one rare talent is swapped out and two are added in.
        runManager.CharacterClass.RunData.RareTypes.Remove(typeof(EfficacyTalent));
        runManager.CharacterClass.RunData.RareTypes.Add(typeof(SpellThirstTalent));
        runManager.CharacterClass.RunData.RareTypes.Add(typeof(EtherealCallingTalent));
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));
    }

}
