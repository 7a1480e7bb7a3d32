/// <summary>
/// Turns on the character sheet's first strike flag and counts a proc each time the run manager
/// raises OnFirstStrikeProcced; the first strike behaviour itself is not implemented in this class.
/// PROC_CHANCE is public, and here it feeds only the description, where it is shown as a percentage
/// (0.2 shows as 20).
/// </summary>
public class FirstStrikeTalent : Talent
{
    #region Public Constants
    public const float PROC_CHANCE = 0.2f;
    #endregion
    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "First Strike";
        }
    }

    public override string Description
    {
        get
        {
            return GetLocalizedDescription();
        }
    }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        runManager.CharacterSheet.HasFirstStrike = true;
        runManager.OnFirstStrikeProcced.AddListener(ProcTalent);
    }
    #endregion
}
