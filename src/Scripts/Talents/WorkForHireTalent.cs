/// <summary>
/// Keeps the luck it grants equal to 0.15 per current combo level, updating on each proc and when
/// the combo meter resets. RefreshLuckAdded works by difference: it computes the target luck for
/// the current level, applies only the change from luckAdded and stores the new target, so repeated
/// calls never double-count. Example: at level 3 luck is up by 0.45, and if the level then reads 1,
/// 0.3 is subtracted.
/// </summary>
public class WorkForHireTalent : ComboLevelIncreaseTalent
{
    private const float LUCK_TO_ADD = .15f;

    private float luckAdded = 0f;

    public override string ReferenceName
    {
        get
        {
            return "Work For Hire";
        }
    }

    public override string Description
    {
        get
        {
            return "Each Combo Level grants " + LUCK_TO_ADD * 100f + "% Luck";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override int ComboLevelForProc
    {
        get
        {
            return -1;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), LUCK_TO_ADD * 100f);
    }

    #region Public Methods

    public override void ProcTalent()
    {
        base.ProcTalent();

        RefreshLuckAdded();
    }

    protected override void OnComboMeterReset()
    {
        base.OnComboMeterReset();

        RefreshLuckAdded();
    }

    private void RefreshLuckAdded()
    {
        float newLuckToAdd = LUCK_TO_ADD * runManager.GetCurrentComboLevel();

        float difference = newLuckToAdd - luckAdded;

        luckAdded = newLuckToAdd;

        runManager.CharacterSheet.Luck += difference;
    }

    #endregion
}
