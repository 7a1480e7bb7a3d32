/*
 * Turns the Bandit's gun into a machine gun: one small bullet every 0.1 seconds from a 16-round
 * clip, paid for by a longer reload and halved knockback, with Vanishing Powder added. The
 * description lines are filled from the same constants, so changing a constant updates both the
 * stats and the text.
 */
using System.Collections.Generic;

public class GangsterChallenge : ChallengeData
{
    private const float RELOAD_TIME_INCREASE_RATIO = 0.75f;
    private const int INCREASED_CLIP_SIZE = 16;
    private const float KNOCKBACK_REDUCTION_RATIO = 0.5f;

    public override string ClassReference => "BanditClass";
    public override string IconReference => "SpreadShot";
    public override string SkinReference => (typeof(GangsterSkin)).ToString();

    public override int MasteryCompletionRequirement => 20;
    protected override List<string> GetPositiveLines()
    {
        List<string> temp = base.GetPositiveLines();
        temp[1] = string.Format(temp[1], INCREASED_CLIP_SIZE);
        return temp;
    }
    protected override List<string> GetNegativeLines()
    {
        List<string> temp = base.GetNegativeLines();
        // Ratios are shown as percentages: 0.75 is shown as 75 and 0.5 as 50.
        temp[1] = string.Format(temp[1], RELOAD_TIME_INCREASE_RATIO * 100.0f);
        temp[2] = string.Format(temp[2], KNOCKBACK_REDUCTION_RATIO * 100.0f);
        return temp;
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new VanishingPowderAbility());
            return temp_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // Machine gun
        runManager.CharacterSheet.ShotsPerBasicAttack = 1;
        // Raising the minimum to 1 together with the value keeps shots per attack from being
        // lowered below one.
        runManager.CharacterSheet.AbsoluteMinimumShotsPerBasicAttack = 1;
        runManager.CharacterSheet.TimeBetweenAttacks = 0.1f;
        runManager.CharacterSheet.BulletSize = 0.25f;
        runManager.CharacterSheet.ShotsPerClip = INCREASED_CLIP_SIZE;
        // Adds 75% of the current reload time, the same as multiplying it by 1.75, e.g. 2 seconds
        // becomes 3.5.
        runManager.CharacterSheet.ReloadTime = runManager.CharacterSheet.ReloadTime + (RELOAD_TIME_INCREASE_RATIO * runManager.CharacterSheet.ReloadTime);
        // Halves knockback, e.g. 10 becomes 5.
        runManager.CharacterSheet.KnockbackPower *= KNOCKBACK_REDUCTION_RATIO;
    }
}
