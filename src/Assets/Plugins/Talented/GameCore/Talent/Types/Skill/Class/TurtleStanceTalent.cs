/// <summary>
/// Equip adds 0.05 to the raw parry chance and sets the maximum parry chance outright to 0.9 rather
/// than raising it. Each Equip call therefore adds another 0.05 to the raw chance while the cap
/// stays at 0.9.
/// </summary>
public class TurtleStanceTalent : Talent
{
    private const float PARRY_TO_ADD = 0.05f;
    private const float MAXIMUM_PARRY_TO_SET = 0.9f;

    public override string ReferenceName => "Turtle Stance";

    public override string Description => "Increase your Parry Chance by " + (PARRY_TO_ADD * 100f).ToString() + "%. Your Maximum Parry Chance is increased to " + (MAXIMUM_PARRY_TO_SET * 100f).ToString() + "%";


    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), PARRY_TO_ADD * 100f, MAXIMUM_PARRY_TO_SET * 100f);
    }

    public override void Equip()
    { 
        runManager.CharacterSheet.RawParryChance += PARRY_TO_ADD;

        runManager.CharacterSheet.MaximumParryChance = MAXIMUM_PARRY_TO_SET;
    }
}
