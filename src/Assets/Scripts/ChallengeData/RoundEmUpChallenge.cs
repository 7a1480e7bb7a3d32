/*
 * Limits the Bandit to two shots per clip and adds Quick Draw. In exchange, rounds talents hit on
 * one extra basic attack and the rare pool is made almost entirely of rounds talents.
 * ApplyLoadoutSettings sets the gun stats, and ApplyRunSettings rewrites the talent pools by
 * replacing the rare list and adjusting the epic list in place.
 */
using System;
using System.Collections.Generic;

public class RoundEmUpChallenge : ChallengeData
{
    private const int SHOTS_PER_CLIP = 2;
    private const int ROUNDS_TALENTS_BONUS_HITS = 1;

    public override string ClassReference => "BanditClass";
    public override string IconReference => "LightningRounds";

    public override int MasteryCompletionRequirement => 15;
    protected override Talent GenerateChallengeRewardTalent()
    {
        return new BoomaroundsTalent();
    }
    protected override List<string> GetNegativeLines()
    {
        List<string> temp = base.GetNegativeLines();
        temp[0] = string.Format(temp[0], SHOTS_PER_CLIP);
        return temp;
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new QuickDrawAbility());
            return temp_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // Set outright, so any earlier clip size is discarded.
        runManager.CharacterSheet.ShotsPerClip = SHOTS_PER_CLIP;
        runManager.CharacterSheet.RoundsTalentsBonusBasicAttacks += ROUNDS_TALENTS_BONUS_HITS; // Increase number of hits rounds talents trigger every X attacks
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // Make it easier to stack round talents
        runManager.CharacterClass.RunData.RareTypes = new List<Type>()
        {
            typeof(RoundRobinTalent),
            typeof(BladedRoundsTalent),
            typeof(ExplosiveRoundsTalent),
            typeof(FireworkRoundsTalent),
            typeof(SharpRoundsTalent),
            typeof(TopDollarTalent),
            typeof(BargainHuntTalent),
        };
        // Adds to the class's existing epic list instead of replacing it; List.Add does not check
        // for duplicates, so a type already present would appear twice.
        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(GooeyRoundsTalent));
        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(GunsBlazingTalent));
        // Remove leaves the list unchanged and returns false if the type is not present.
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(GoldenShotTalent)); // Low clip size
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(JazzHandsTalent)); // No items
    }
}
