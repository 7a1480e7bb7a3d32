/// <summary>
/// On each level up, cuts 2% from the current time between attacks and keeps a running total of the
/// cuts. When the night completes, the total is added back and cleared.
/// </summary>
public class AgileKnowledgeTalent : OnLevelUpTalent
{
    private const float ATTACK_SPEED_INCREASE = 0.02f;

    private float totalTimeBetweenAttacksRemoved;

    // Properties
    public override string ReferenceName => "Agile Knowledge";

    public override string Description => $"On Level Up you gain {2f}% Attack Speed until the end of the night";

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 2f);

    public override void Equip()
    {
        base.Equip();
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void Unequip()
    {
        base.Unequip();
        this.levelManager.OnNightComplete.RemoveListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Compounds on the value already reduced: from 1.0 the first proc removes 0.02 (to 0.98),
        // and the second removes 0.0196 (to 0.9604), a total of 0.0396.
        float timeBetweenAttacksReduction = this.runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE;
        this.totalTimeBetweenAttacksRemoved += timeBetweenAttacksReduction;
        this.runManager.CharacterSheet.TimeBetweenAttacks -= timeBetweenAttacksReduction;
    }

    private void OnDayComplete()
    {
        // Adds back exactly what was taken, and clears the total so the next night does not return
        // it twice.
        this.runManager.CharacterSheet.TimeBetweenAttacks += this.totalTimeBetweenAttacksRemoved;
        this.totalTimeBetweenAttacksRemoved = 0f;
    }
}
