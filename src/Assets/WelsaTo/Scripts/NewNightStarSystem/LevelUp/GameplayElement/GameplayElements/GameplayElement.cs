/*
 * Base class for gameplay elements whose text comes from the localization manager, keyed by the
 * concrete type name. Subclasses supply an AttackTag and may override the texts. Some read
 * runManager, captured at construction, to fill in live numbers.
 */
using UnityEngine;

public abstract class GameplayElement
{
    protected RunManager runManager;

    public abstract string AttackTag { get; }

    /// <summary>
    /// Strips every occurrence of GameplayElement from the class name, so
    /// GhostPistolGameplayElement yields GhostPistol and the key GameplayElement-GhostPistol-Name.
    /// </summary>
    protected string LocalizationReference => GetType().Name.Replace("GameplayElement", "");
    public virtual string Name => "<color=#969696>" +
        Manager.Get<LocalizationManager>().GetLocalizedValue("GameplayElement-" + LocalizationReference + "-Name") + "</color>" ;

    public virtual string PluralName => Manager.Get<LocalizationManager>().GetLocalizedValue("GameplayElement-" + LocalizationReference + "-PluralName");

    public virtual string AbilityDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("GameplayElement-" + LocalizationReference + "-AbilityDescription");

    public virtual string TalentObjectDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("GameplayElement-" + LocalizationReference + "-TalentObjectDescription");

    public virtual string TalentSynergyDescription => TalentObjectDescription;

    public virtual bool ShowAttackTagInAbilityTooltip => true;

    /// <summary>
    /// Subclasses guard against a null runManager here and fall back to fixed numbers.
    /// </summary>
    public GameplayElement()
    {
        runManager = Manager.Get<RunManager>();
    }
}
