using System.Collections.Generic;

/// <summary>
/// Every enemy is elite with the Infested trait. Abilities are made cheaper to cooldown and get an
/// extra charge.
/// </summary>
public class ZombiesChallenge : ChallengeData
{
    public override string ClassReference => "ArcherClass";
    public override string IconReference => "PrematureBurial";
    public override string SkinReference => (typeof(ZombieSkin)).ToString(); // Even though zombie skin doesn't unlock, there are visual changes when this skin is used

    public override int MasteryCompletionRequirement => 25;
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new MinesAbility());
            temp_abilities.Add(new BarrierAbility());
            return temp_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // Cooldown ratio is set to 0.5, and one more charge is added on top of any existing bonus.
        runManager.CharacterSheet.AbilityCooldownRatio = 0.5f;
        runManager.CharacterSheet.BonusAbilityCharges += 1;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        levelManager.TestingEliteTrait = EliteTraitType.Infested;
        // With probability 1.0 and a fixed trait, the elite roll always gives Infested.
        levelManager.TestingEliteProbability = 1.0f;

        // This runs after base.ApplyRunSettings, so every ability in the list starts the run with
        // full charges.
        for(int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            // Charges might have gone to 0 with the increased charge count + refresh after killing certain enemies
            // Make sure we reset the charges back to max
            // An option instead of this is to simulate killing the enemies or try to set charges based on that, but this is simpler
            runManager.CharacterSheet.AbilityList[i].ResetCharges();
        }
    }
}
