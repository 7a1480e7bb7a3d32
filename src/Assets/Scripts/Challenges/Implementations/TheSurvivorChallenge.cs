/*
 * Sets up an archer challenge with larger enemy waves and shorter days. It adds an enemy
 * spawn-increase bonus paired with 4 and the mines ability. At loadout time it adds 0.1 crit
 * chance and turns on auto-aim. At run start it halves the day length.
 */
using System;
using System.Collections.Generic;

public class TheSurvivorChallenge : ChallengeData {
    private const int WAVE_SIZE_INCREASE = 4;
    private const float CRITICAL_STRIKE_CHANCE_INCREASE = 0.1f;

    private InputManager inputManager;

    public override string ClassReference => nameof(ArcherClass);
    public override string IconReference => "HPRegenRate";
    public override string SkinReference => typeof(SteampunkSkin).ToString();

    public override int MasteryCompletionRequirement => 10;

    protected override List<string> GetPositiveLines() {
        List<string> texts = base.GetPositiveLines();
        float ratio = CRITICAL_STRIKE_CHANCE_INCREASE * 100;
        texts[0] = string.Format(texts[0], ratio);
        return texts;
    }

    public override List<(Type, int)> AddedEnemyBonusTypes => new() { (typeof(EnemySpawnIncrease), WAVE_SIZE_INCREASE) };
    public override List<Ability> AddedAbilities => new() { new MinesAbility() };

    public override void ApplyLoadoutSettings() {
        base.ApplyLoadoutSettings();
        
        inputManager = Manager.Get<InputManager>();
        runManager.CharacterSheet.CriticalStrikeChance += CRITICAL_STRIKE_CHANCE_INCREASE;
        // Auto-aim is a setting on the input manager, not the character sheet, so it is set
        // through the manager fetched just above.
        inputManager.AutoAimEnabled = true;
    }

    public override void ApplyRunSettings() {
        base.ApplyRunSettings();

        // Halves whatever value the level manager holds at this point, so a day of 60 becomes 30.
        levelManager.TimePerDay /= 2f;
    }
}
