/// <summary>
/// Never drawn at random. Each Add raises TalentManager.BlankTalentChance by 0.05, which the
/// description shows as 5, and Remove undoes nothing.
/// </summary>
public class BlankTalentChance : EnemyDifficultyBonus
{
    public float BLANK_TALENT_CHANCE_INCREASE = 0.05f;
    public override bool CanUseAsRandomDifficultyBonus => false;
    public override string Description => string.Format (base.Description, BLANK_TALENT_CHANCE_INCREASE * 100f);

    public override void Add ()
    {
        Manager.Get<TalentManager>().BlankTalentChance += BLANK_TALENT_CHANCE_INCREASE;
    }

    public override void Remove ()
    {
        return;
    }
}
