/// <summary>
/// Gold-cost talent that charges its cost, then listens for learnt talents and pays GOLD_TO_GAIN
/// gold each time a learnt talent's type name differs from the remembered previous one.
/// </summary>
[Category("Core")]
public class DiversifyTalent : GoldCostTalent
{
    private const int GOLD_TO_GAIN = 100;

    private Talent previousTalent;

    public override int GoldCost => 500;

    public override string ReferenceName
    {
        get
        {
            return "Diversify";
        }
    }

    public override string Description
    {
        get
        {
            return base.Description + "Learning a different Talent to your previous one rewards " + GOLD_TO_GAIN + " Gold";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GoldCost, GOLD_TO_GAIN);
    }

    public override void Equip()
    {
        base.Equip();
        // Starting from itself means that learning another Diversify straight away pays nothing.
        previousTalent = this;
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // Types are compared by name, so any two instances of one talent class count as the same.
        if(previousTalent.GetType().Name == talent.GetType().Name)
        {
            return;
        }

        ProcTalent();

        // The remembered talent changes only on a paying learn, so learning A then A again pays
        // once.
        previousTalent = talent;
        runManager.PlayerInstance.Resource.ChangeCurrentResource(GOLD_TO_GAIN);
    }
}
