/*
 * Base for talent packages: each subclass names its rare talents, epic talents, abilities and two
 * showcase types, while the base derives localisation keys, ID and showcase icons from type names.
 */
using System;

public abstract class TalentPackage
{
    public abstract string ReferenceName { get; }
    /// <summary>
    /// Removes every 'Package' and then every 'Talent': 'TestTalentPackage1' becomes 'Test1'.
    /// </summary>
    public string LocalisationReference => GetType().Name.Replace("Package", "").Replace("Talent", "");
    public string DisplayName => Manager.Get<LocalizationManager>().GetLocalizedValue("TalentPackage-" + LocalisationReference + "-Name");
    public string Description => Manager.Get<LocalizationManager>().GetLocalizedValue("TalentPackage-" + LocalisationReference + "-Description");
    /// <summary>
    /// Type.ToString gives the full name, which for these namespace-less classes is the class name.
    /// </summary>
    public string ID => GetType().ToString();
    public virtual System.Collections.Generic.List<Type> RareTalentTypes => new System.Collections.Generic.List<Type>();
    public virtual System.Collections.Generic.List<Type> EpicTalentTypes => new System.Collections.Generic.List<Type>();
    public virtual System.Collections.Generic.List<Type> AbilityTypes => new System.Collections.Generic.List<Type>();
    public abstract Type ShowcaseTalentAType { get; }
    public abstract Type ShowcaseTalentBType { get; }
    public UnityEngine.Sprite ShowcaseTalentAIcon => GetIconFromTalentOrAbility(ShowcaseTalentAType.ToString());
    public UnityEngine.Sprite ShowcaseTalentBIcon => GetIconFromTalentOrAbility(ShowcaseTalentBType.ToString());

    /// <summary>
    /// Tries the talent icon with every 'Talent' removed, then, if that gives null, the ability
    /// icon with every 'Ability' removed; a null showcase type throws before reaching here.
    /// </summary>
    private UnityEngine.Sprite GetIconFromTalentOrAbility(string reference_id)
    {
        var icon = Manager.Get<ResourcesManager>().GetTalentIcon(reference_id.ToString().Replace("Talent", ""));
        if (icon == null)
        {
            icon = Manager.Get<ResourcesManager>().GetAbilityIcon(reference_id.ToString().Replace("Ability", ""));
        }
        return icon;
    }
}
