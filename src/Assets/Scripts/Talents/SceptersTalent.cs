/// <summary>
/// Defines a thrown-sceptre talent whose damage grows with the loot collected during the current
/// night. That count is read from the statistics manager, which is fetched once the game state
/// becomes InGame.
/// </summary>
public class SceptersTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Sceptres!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Sceptre in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation("Increased by " + BONUS_DAMAGE.ToString() + " by Collecting Loot", true, false) + " damage"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    protected override string projectilePrefabReference
    {
        get { return "Scepter"; }
    }

    private const int BONUS_DAMAGE = 2;
    private int BASE_DAMAGE = 3;

    protected override string GetLocalizedDescription()
    {
        // Placeholder order is interval, current damage, then the bonus per piece of loot.
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, BONUS_DAMAGE);
    }

    protected override int damage
    {
        get
        {
            int total = BASE_DAMAGE;
            if (runManager == null) return total;

            // E.g. 5 loot collected this night gives 3 + 2 × 5 = 13; outside a run the base of 3
            // is returned.
            return total + (BONUS_DAMAGE * statisticsManager.NightLootCollected);
        }
    }
    protected override float baseProjectileSpeed
    {
        get { return 5f; }
    }

    private StatisticsManager statisticsManager;

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        // The statistics manager that damage reads is fetched only on entering InGame.
        if (game_state != GameState.InGame) return;

        statisticsManager = Manager.Get<StatisticsManager>();
    }
}
