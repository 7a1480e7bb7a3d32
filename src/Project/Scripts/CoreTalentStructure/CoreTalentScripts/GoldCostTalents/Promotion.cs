/// <summary>
/// Gold-cost talent that charges 10000 gold, raises the character sheet's level ups per tick by
/// one, and subscribes to the level-up event so that each level up procs the talent.
/// </summary>
[Category("Core")]
public class PromotionTalent : GoldCostTalent
{
    private const int LEVELS_TO_GAIN = 1;

    public override int GoldCost => 10000;

    public override string ReferenceName
    {
        get
        {
            return "Promotion";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Whenever you Level Up, you Level Up an additional time";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GoldCost);
    }

    public override void Equip()
    {
        base.Equip();

        // Each copy adds one, so starting from 1, one copy gives 2 and two copies give 3.
        runManager.CharacterSheet.LevelUpsPerTick++;
        runManager.OnPlayerLevelUp.AddListener(OnLevelUp);
    }

    private void OnLevelUp()
    {
        ProcTalent();
    }
}
