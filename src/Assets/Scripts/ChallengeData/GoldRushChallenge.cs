using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Gold comes only from the mining operation and mine carts. Rats are taken out of the enemy unlock
/// order.
/// </summary>
public class GoldRushChallenge : ChallengeData
{
    public override string ClassReference => "BanditClass";
    public override string IconReference => "MiningOperation";

    public override int MasteryCompletionRequirement => 10;
    protected override Talent GenerateChallengeRewardTalent()
    {
        return new CashBackTalent();
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new MiningOperationAbility());
            temp_abilities.Add(new VanishingPowderAbility());
            return temp_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        runManager.OnAbilityGained.AddListener(OnAbilityGained);
        runManager.CharacterSheet.LuckGrantsGold = false; // This + the mining op ability makes getting gold an integral part of the class
        runManager.CharacterSheet.AdditionalMineCartHits += 1; // Mining op has a 20 gold cost so easier to get gold, but might not have as much gold at the start from drops
        // This changes this run's RareTypes list in place.
        runManager.CharacterClass.RunData.RareTypes.Remove(typeof(TopDollarTalent)); // Already have a gold-heavy build, don't need more

        // Replace rats with mine carts
        // Rat is easier early game but becomes trivial
        // Also the final enemy set would have 2 mine carts otherwise
        EnemySpawn unlockable_rat_spawn = levelManager.UnlockableEnemies.FirstOrDefault(e => e.Enemy is Rat);
        // The spawn is removed from both lists, so the rat is never unlocked later and does not
        // stay in the locked pool.
        levelManager.UnlockableEnemies.Remove(unlockable_rat_spawn);
        levelManager.LockedEnemies.Remove(unlockable_rat_spawn);
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
    }

    private void OnAbilityGained(Ability ability)
    {
        // Only the mining operation is changed, and every other ability keeps its cost.
        if ((ability is MiningOperationAbility) == false)
        {
            return;
        }

        // Mining op is effectively free
        MiningOperationAbility mining_op = ability as MiningOperationAbility;
        // Applied every time the ability is gained, so a mining op gained again is free as well.
        mining_op.CostReduction = mining_op.BaseCost;
    }
}
