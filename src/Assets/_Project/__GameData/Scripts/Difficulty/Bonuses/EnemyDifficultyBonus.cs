/*
 * Base for enemy difficulty bonuses. Each subclass changes shared level, run or talent state in
 * Add and may undo it in Remove. It reports through CanUseAsRandomDifficultyBonus whether it may
 * be drawn at random, and supplies a rarity, an icon and localized text. Manager lookups happen
 * once in the constructor, so eligibility checks can read level state before Add is ever called.
 */
using UnityEngine;

public abstract class EnemyDifficultyBonus
{
    #region Variables

    public int BonusIndex;
    protected LevelManager levelManager;
    protected RunManager runManager;
    protected ResourcesManager resourcesManager;
    public bool AddedByMastery;
    #endregion

    #region Mandatory Implementations

    public abstract void Add ();
    public abstract void Remove ();

    #endregion

    #region Optional Overrides

    public virtual bool CanUseAsRandomDifficultyBonus => true;

    #endregion

    #region Constructor

    public EnemyDifficultyBonus ()
    {
        levelManager = Manager.Get<LevelManager>();
        runManager = Manager.Get<RunManager>();
        resourcesManager = Manager.Get<ResourcesManager>();
    }

    #endregion

    #region Virtual Info Properties

    public virtual TalentRarity EnemyBonusRarity => TalentRarity.Common;
    public virtual string IconReference => "";

    #endregion

    #region Info Properties

    public Sprite Icon
    {
        get
        {
            // An empty reference gives no icon; otherwise the talent icon set is tried first, with
            // the ability icon set as the fallback.
            if (string.IsNullOrEmpty (IconReference))
                return null;
            if (resourcesManager == null)
                resourcesManager = Manager.Get<ResourcesManager>();
            Sprite icon = resourcesManager.GetTalentIcon (IconReference);
            if (icon == null)
                icon = resourcesManager.GetAbilityIcon (IconReference);
            return icon;
        }
    }

    /// <summary>
    /// Every occurrence of both substrings is removed: LongerDaysDifficultyBonus gives
    /// "LongerDays", while AlphagooEnemyBonus, which lacks "DifficultyBonus", is kept whole.
    /// </summary>
    protected virtual string CurseReference => GetType ().Name.Replace ("DifficultyBonus", "").Replace ("Super", "");

    public string Name => Manager.Get<LocalizationManager>().GetLocalizedValue ("Curse-" + CurseReference + "-Name");
    public virtual string Description => Manager.Get<LocalizationManager>().GetLocalizedValue ("Curse-" + CurseReference + "-Description");

    #endregion
}
