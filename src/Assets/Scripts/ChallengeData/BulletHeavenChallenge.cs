/*
 * Sets up a Bandit challenge that doubles enemy spawn frequency at the start of a run and shortens
 * the gap between spawns by another tenth after each completed night. It also adds one shot per
 * basic attack, replaces the ability pool with six fixed types, and gives every gained ability
 * infinite charges at full cost reduction. ApplyLoadoutSettings registers OnAbilityGained and
 * ApplyRunSettings registers OnNightComplete, so neither handler acts until its setup call has
 * run.
 */
using System.Collections.Generic;

public class BulletHeavenChallenge : ChallengeData
{
    /// <summary>
    /// Fraction removed from the spawn gap each night: 0.1 keeps 90% of the previous gap.
    /// </summary>
    private const float SPAWN_RATE_INCREASE_PER_NIGHT = 0.1f;
    private const int SHOTS_PER_BASIC_ATTACK_TO_ADD = 1;

    public override string ClassReference => "BanditClass";
    public override string IconReference => "ExtraBarrel";
    public override string SkinReference => (typeof(AngelSkin)).ToString();

    public override int MasteryCompletionRequirement => 15;
    protected override List<string> GetNegativeLines()
    {
        List<string> temp = base.GetNegativeLines();
        temp[1] = string.Format(temp[1], 10.0f);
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

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // Add more shots per basic attack
        runManager.CharacterSheet.ShotsPerBasicAttack += SHOTS_PER_BASIC_ATTACK_TO_ADD;
        // Change abilities to manual ones only and no cost reduced ones
        Manager.Get<InputManager>().AutoAbilitiesEnabled = true;
        PlayerClassRunData character = runManager.CharacterClass.RunData;
        character.AbilityTypes = new List<System.Type>()
        {
            typeof(BottomsUpAbility),
            typeof(PowderKegAbility),
            typeof(ExcavateAbility),
            typeof(FaultyShrinkRayAbility),
            typeof(FireballAbility),
            typeof(AxeTossAbility)
        };
        // Player can allow abilities to go to 0 cost
        runManager.CharacterSheet.AbsoluteMinimumAbilityCost = 0;
        runManager.OnAbilityGained.AddListener(OnAbilityGained);
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // Halving the base gap doubles spawn frequency, e.g. a 4 second gap becomes 2 seconds.
        levelManager.BaseTimeBetweenEnemySpawns /= 2.0f;
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // The reduction compounds each night: from 2 seconds the gap becomes 1.8, then 1.62, and
        // it shrinks without ever reaching zero.
        levelManager.BaseTimeBetweenEnemySpawns = levelManager.BaseTimeBetweenEnemySpawns * (1.0f - SPAWN_RATE_INCREASE_PER_NIGHT);
    }

    private void OnAbilityGained(Ability ability)
    {
        ability.OverrideCharges(-1); // Set to infinite charges
        // ResetCharges runs after the override so current charges are refilled to the new setting.
        ability.ResetCharges();
        // A reduction equal to BaseCost removes the whole cost, and the zero minimum set in
        // ApplyLoadoutSettings lets the cost actually reach 0.
        ability.CostReduction = ability.BaseCost; // Permanently remove cost reduction
    }
}
