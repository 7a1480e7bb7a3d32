using System.Linq;
using System.Collections.Generic;

public class SharpShooterChallenge : ChallengeData
{
    private const float NIGHT_DURATION = 60.0f;
    private const int NIGHTS_TO_SURVIVE = 1;

    public override string ClassReference => "BanditClass";
    public override string IconReference => "RangeUp";
    public override string SkinReference => (typeof(RobotSkin)).ToString();

    public override int MasteryCompletionRequirement => 5;
    protected override List<string> GetNeutralLines()
    {
        List<string> temp = base.GetNeutralLines();
        temp[0] = string.Format(temp[0], NIGHT_DURATION);
        return temp;
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new CoinFlipAbility());
            return temp_abilities;
        }
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // The run lasts a single 60 second night.
        levelManager.NightsPerRunOverride = NIGHTS_TO_SURVIVE;

        // Always spawn a monch
        // Monch is one of many enemies where its gimmick/threat is the speed and thus partially a good way to fight it is to be faster than it
        levelManager.TestingEnemy = levelManager.LockedEnemies.FirstOrDefault(s => s.Enemy is Monch).Enemy;

        // Always spawn as speedy
        levelManager.TestingEliteTrait = EliteTraitType.Speedy;
        // Together with the Speedy trait, this ensures the forced enemy is always faster than the
        // player.
        levelManager.CurrentEnemyBonusSpeedRatio = 0.90f; // Always make sure they're a bit faster than the player since that's the objective of this challenge

        levelManager.TimePerDay = NIGHT_DURATION;
    }
}
