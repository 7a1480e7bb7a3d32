/// <summary>
/// Rare talent that, when equipped, calls GainExperience three times with the run's
/// ExperienceForNextLevelUp. Both descriptions show the same count of 3.
/// </summary>
public class LightReadingTalent : Talent
{
    private const int ADDITIONAL_LEVEL_COUNT = 3;

    public override string ReferenceName
    {
        get
        {
            return "Light Reading";
        }
    }

    public override string Description
    {
        get
        {
            return "Level Up " + ADDITIONAL_LEVEL_COUNT.ToString() + " Times";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format( base.GetLocalizedDescription(), ADDITIONAL_LEVEL_COUNT );
    }

    public override void Equip()
    {
        for ( int i = 0; i < ADDITIONAL_LEVEL_COUNT; i++ )
        {
            // The threshold is re-read on every iteration, so each call uses the value left by the
            // call before it.
            runManager.GainExperience( runManager.ExperienceForNextLevelUp );
        }
    }
}
