/// <summary>
/// Scales the character with maximum health: the gain is max health divided by 25, times 0.08, so
/// 100 max health gives 4 × 0.08 = 0.32. Equip subscribes to max-health increases and applies the
/// gain once straight away. Each refresh subtracts the previously applied gain before adding the
/// new one, so gains never pile up. ProcTalent fires only when the gain actually changes.
/// </summary>
public class LargeningTalent : Talent
{
    private const int HEALTH_POINTS_PER_SIZE_INCREASE = 25;
    private const float SIZE_PER_GAIN = 0.08f;

    float previousSizeGain;

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override string ReferenceName => "Largening";

    public override string Description => "Your size (and Range) is increased by " + (SIZE_PER_GAIN * 100f).ToString() + "% for every " + HEALTH_POINTS_PER_SIZE_INCREASE.ToString() + " Maximum Health Points";


    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), SIZE_PER_GAIN * 100f, HEALTH_POINTS_PER_SIZE_INCREASE);
    }

    public override void Equip()
    {
        runManager.OnMaxHealthAdded.AddListener(RefreshCharacterSize);
        RefreshCharacterSize();
    }

    public override void Unequip()
    {
    }

    private void RefreshCharacterSize()
    {
        float increased_size = runManager.CharacterSheet.MaxHealthPoints / HEALTH_POINTS_PER_SIZE_INCREASE * SIZE_PER_GAIN;
        runManager.CharacterSheet.CharacterSize -= previousSizeGain;
        runManager.CharacterSheet.CharacterSize += increased_size;

        if (previousSizeGain != increased_size)
        { 
            ProcTalent();
            previousSizeGain = increased_size;
        }

    }




}
