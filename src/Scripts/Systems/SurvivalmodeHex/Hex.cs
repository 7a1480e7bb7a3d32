/*
 * Abstract base for survival-mode hexes, supplying localized text, an icon, a rarity tint and the
 * manager references that subclasses use. Text keys come from the class name with "Hex" removed.
 * Activate caches the managers in protected fields, so each override calls base.Activate before
 * touching them. The icon is resolved lazily and cached once found.
 */
using UnityEngine;

public abstract class Hex
{
    private Sprite hexIcon;
    
    /// <summary>
    /// Every "Hex" in the type name is removed, so MonarchyHex gives "Monarchy" and its name key
    /// "Hex-Monarchy-Name".
    /// </summary>
    protected string Reference => GetType().Name.Replace("Hex", "");
    public string Name => Manager.Get<LocalizationManager>().GetLocalizedValue("Hex-" + Reference + "-Name");
    /// <summary>
    /// Virtual so subclasses can format numeric values into the localized text with string.Format.
    /// </summary>
    public virtual string Description => Manager.Get<LocalizationManager>().GetLocalizedValue("Hex-" + Reference + "-Description");
    public abstract TalentRarity Rarity { get; }
    public abstract string RepresentativeTalentIcon { get; }

    /// <summary>
    /// Always true here; subclasses may override it to report themselves invalid.
    /// </summary>
    public virtual bool HexIsValid()
    {
        return true;
    }

    public Sprite HexIcon
    {
        get
        {
            // A null result is not cached, so a missing icon is looked up again on every get.
            if (hexIcon == null && !string.IsNullOrEmpty(RepresentativeTalentIcon))
            {
                // The icon can be asked for before Activate, so the resources manager may still be
                // unset.
                if (resourcesManager == null)
                {
                    resourcesManager = Manager.Get<ResourcesManager>();
                }
                
                hexIcon = resourcesManager.GetTalentIcon(RepresentativeTalentIcon);

                // Talent icons are tried first; ability icons are the fallback.
                if (hexIcon == null)
                {
                    hexIcon = resourcesManager.GetAbilityIcon(RepresentativeTalentIcon);
                }
            }

            return hexIcon;
        }
    }

    public static Color GetColorForHex(Hex hex)
    {
        // Any rarity outside the five listed falls back to the common tint.
        return hex.Rarity switch
        {
            TalentRarity.Common => Talent.CommonTintColor,
            TalentRarity.Rare => Talent.RareTintColor,
            TalentRarity.Epic => Talent.EpicTintColor,
            TalentRarity.Legendary => Talent.LegendaryTintColor,
            TalentRarity.Mythic => Talent.MythicTintColor,
            _ => Talent.CommonTintColor
        };
    }

    protected ResourcesManager resourcesManager;
    protected LevelManager tg;
    protected WavesModeManager waveModeManager;
    protected RunManager runManager;
    protected GameEventsManager gameEventsManager;

    /// <summary>
    /// Overrides call this first, since their code reads these fields right away.
    /// </summary>
    public virtual void Activate()
    {
        resourcesManager = Manager.Get<ResourcesManager>();
        waveModeManager = Manager.Get<WavesModeManager>();
        tg = Manager.Get<LevelManager>();
        runManager = Manager.Get<RunManager>();
        gameEventsManager = Manager.Get<GameEventsManager>();
    }
}
