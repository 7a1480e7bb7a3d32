/// <summary>
/// Gold-cost talent that charges 500 gold and from then on adds 50 gold and procs on every run
/// manager level-up event.
/// </summary>
[Category("Core")]
public class KnawledgeTalent : GoldCostTalent
{
    private const int GOLD_TO_GAIN = 50;

    public override int GoldCost => 500;

    public override string ReferenceName
    {
        get
        {
            return "Knawledge";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Whenever you Level Up you gain " + GOLD_TO_GAIN + " Gold";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GoldCost);
    }

    public override void Equip()
    {
        base.Equip();
        // Subscribed in Equip rather than on game-state initialisation, so the reward starts only
        // once the talent is bought.
        runManager.OnPlayerLevelUp.AddListener(OnLevelUp);
    }

    private void OnLevelUp()
    {
        ProcTalent();
        runManager.PlayerInstance.Resource.ChangeCurrentResource(GOLD_TO_GAIN);
    }
}
