/*
 * Looks up game assets by a reference key in the lists held on the assigned ResourcesData and
 * returns the matching sprite, prefab, controller or image set. Each lookup is a linear
 * FirstOrDefault scan, so when two entries share a reference the earlier one in the list wins. A
 * failed lookup usually logs an error and returns null, so callers must handle null themselves.
 * GetParticleSystem differs: it returns a new instance rather than the stored asset.
 * GetGamepadIcon picks its icon set from the currently active input device.
 */
using InControl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ResourcesManager : Manager
{
    /// <summary>
    /// Every property and lookup below reads through this field when called, so assigning a
    /// different ResourcesData changes all later results.
    /// </summary>
    public ResourcesData ResourcesData;

    /// <summary>
    /// These pass straight through to the lists on ResourcesData; they return the same list, not a
    /// copy.
    /// </summary>
    public List<TalentIcon> TalentIcons { get => ResourcesData.TalentIcons; }
    public List<AnimatedTalentIcon> AnimatedTalentIcons { get => ResourcesData.AnimatedTalentIcons; }
    public List<TalentIcon> AbilityIcons { get => ResourcesData.AbilityIcons; }
    public List<TalentIcon> ClassIcons { get => ResourcesData.ClassIcons; }
    public List<TalentIcon> IngredientIcons { get => ResourcesData.IngredientIcons; }
    public List<TalentIcon> RelicIcons { get => ResourcesData.RelicIcons; }
    public List<ParticleObject> ParticleSystems { get => ResourcesData.ParticleSystems; }
    public List<PrefabObject> AbilityPrefabs { get => ResourcesData.AbilityPrefabs; }
    public List<AnimatorObject> AnimatorObjects { get => ResourcesData.AnimatorObjects; }
    public List<CharacterImage> CharacterImage { get => ResourcesData.CharacterImage; }
    public List<EnvironmentImage> EnvironmentImage { get => ResourcesData.EnvironmentImage; }
    public List<CombatStatIcon> CombatStatIcons { get => ResourcesData.CombatStatIcons; }
    public List<HelperObject> HelperObjects { get => ResourcesData.HelperObjects; }
    public List<WorldAssetGroupSet> WorldAssetGroupSets { get => ResourcesData.WorldAssetGroupSets; }
    public List<ResourceTokenImageSet> ResourceTokenImageSets { get => ResourcesData.ResourceTokenImageSets; }
    public GameObject DeathParticles { get => ResourcesData.DeathParticles; }

    /// <summary>
    /// Reference matching uses string ==, which is ordinal and case-sensitive, so "Fire" will not
    /// find an entry stored as "fire".
    /// </summary>
    public Sprite GetTalentIcon(string reference)
    {
        var icon = TalentIcons.FirstOrDefault(i => i.Reference == reference);
        if (icon != null)
        {
            return icon.Icon;
        }

        Debug.LogError("Could not find talent icon of reference: " + reference);
        return null;
    }

    public Sprite GetIngredientIcon(string reference)
    {
        var icon = IngredientIcons.FirstOrDefault(i => i.Reference == reference);
        if (icon != null)
        {
            return icon.Icon;
        }

        Debug.LogError("Could not find ingredient icon of reference: " + reference);
        return null;
    }

    public Sprite GetRelicIcon(string reference)
    {
        var icon = RelicIcons.FirstOrDefault(i => i.Reference == reference);
        if (icon != null)
        {
            return icon.Icon;
        }

        Debug.LogError("Could not find relic icon of reference: " + reference);
        return null;
    }

    /// <summary>
    /// Unlike the other lookups, a miss here returns null without logging.
    /// </summary>
    public Sprite[] GetAnimatedTalentIcon(string reference)
    {
        var icon = AnimatedTalentIcons.FirstOrDefault(i => i.Reference == reference);
        if (icon != null)
        {
            return icon.AnimationSprites;
        }

        return null;
    }

    /// <summary>
    /// Matching here compares CombatStat enum values rather than strings.
    /// </summary>
    public Sprite GetCombatStatIcon(CombatStat reference)
    {
        var icon = CombatStatIcons.FirstOrDefault(i => i.Reference == reference);
        if (icon != null)
        {
            return icon.Icon;
        }

        Debug.LogError("Could not find talent icon of reference: " + reference.ToString());
        return null;
    }

    /// <summary>
    /// A match is only returned if it has at least one token state base image; otherwise an error
    /// is logged and a new empty set is returned instead of null.
    /// </summary>
    public ResourceTokenImageSet GetResourceTokenImageSet(Resource resource)
    {
        var icon = ResourceTokenImageSets.FirstOrDefault(r => r.ResourceName == resource.ReferenceName);

        if (icon.TokenStateBaseImages != null && icon.TokenStateBaseImages.Count > 0)
        {
            return icon;
        }

        Debug.LogError("Could not find talent icon of reference: " + resource.ReferenceName);
        return new ResourceTokenImageSet();
    }

    public Sprite GetClassIcon(string reference)
    {
        var icon = ClassIcons.FirstOrDefault(i => i.Reference == reference);
        if (icon != null)
        {
            return icon.Icon;
        }

        Debug.LogError("Could not find talent icon of reference: " + reference);
        return null;
    }

    public Sprite GetAbilityIcon(string reference)
    {
        var icon = AbilityIcons.FirstOrDefault(i => i.Reference == reference);
        if (icon != null)
        {
            return icon.Icon;
        }

        Debug.LogError("Could not find ability icon of reference: " + reference);
        return null;
    }

    /// <summary>
    /// The stored system is instantiated, so each call creates a new object in the scene. With
    /// destroy_after_time left true, a DestroyAfterTIme component is added and timed from the
    /// particle system. Pass false when the caller manages the instance's lifetime.
    /// </summary>
    public UnityEngine.ParticleSystem GetParticleSystem(string reference, bool destroy_after_time = true)
    {
        var system = ParticleSystems.FirstOrDefault(i => i.Reference == reference);
        if (system != null)
        {
            var particles =  UnityEngine.Object.Instantiate(system.System);

            if (destroy_after_time)
            {
                particles.gameObject.AddComponent<DestroyAfterTIme>().AssignTimeFromParticleSystem(particles);
            }

            return particles;
        }

        Debug.LogError("Could not find particle system of reference: " + reference);
        return null;
    }

    public GameObject GetAbilityPrefab(string reference)
    {
        var prefab = AbilityPrefabs.FirstOrDefault(i => i.Reference == reference);
        if (prefab != null)
        {
            return prefab.Prefab;
        }

        Debug.LogError("Could not find ability prefab of reference: " + reference);
        return null;
    }

    public Helper GetHelperPrefab(string reference)
    {
        var prefab = HelperObjects.FirstOrDefault(i => i.Reference == reference);
        if (prefab != null)
        {
            return prefab.Helper;
        }

        Debug.LogError("Could not find helper prefab of reference: " + reference);
        return null;
    }

    public AnimatorOverrideController GetAnimatorOverrideController(string reference)
    {
        var animation_controller = AnimatorObjects.FirstOrDefault(i => i.Reference == reference);
        if (animation_controller != null)
        {
            return animation_controller.AnimationController;
        }

        Debug.LogError("Could not find AnimationController of reference: " + reference);
        return null;
    }

    public Sprite GetCharacterImage(string reference)
    {
        var character_image = CharacterImage.FirstOrDefault(i => i.Reference == reference);
        if (character_image != null)
        {
            return character_image.Image;
        }

        Debug.LogError("Could not find CharacterImage of reference: " + reference);
        return null;
    }

    public Sprite GetEnvironmentImage(string reference)
    {
        var environment_image = EnvironmentImage.FirstOrDefault(i => i.Reference == reference);
        if (environment_image != null)
        {
            return environment_image.Image;
        }

        Debug.LogError("Could not find EnvironmentImage of reference: " + reference);
        return null;
    }

    /// <summary>
    /// The device style is read on every call, so the icon follows whichever device is active at
    /// that moment.
    /// </summary>
    public Sprite GetGamepadIcon(InputControlType input_control_type)
    {
        var currentStyle = InControl.InputManager.ActiveDevice.DeviceStyle;

        if (IsPlaystationDevice(currentStyle))
        {
            var ps5_input_icon = ResourcesData.PS5GamepadInputIcons.FirstOrDefault(i => i.InControlType == input_control_type);

            if (ps5_input_icon != null)
            {
                return ps5_input_icon.Icon;
            }
            // A missing PlayStation icon is logged but does not return; control falls through and
            // tries the X series set instead.
            Debug.LogError("Could not find input icon for type: " + input_control_type.ToString());
        }

        //else default to x series icons
        var x_series_input_icon = ResourcesData.XSeriesGamepadInputIcons.FirstOrDefault(i => i.InControlType == input_control_type);
        if (x_series_input_icon != null)
        {
            return x_series_input_icon.Icon;
        }

        Debug.LogError("Could not find input icon for type: " + input_control_type.ToString());
        return null;
    }

    /// <summary>
    /// Resolution runs in two stages: first the set for the world, then the group for the element
    /// type inside it. Either miss logs and returns null.
    /// </summary>
    public Sprite GetWorldAsset(string world_reference, WorldElementType element_type, int element_index)
    {
        var set = WorldAssetGroupSets.FirstOrDefault(s =>  s.WorldReference == world_reference);
        if (set == null)
        {
            Debug.LogError("Asset Group Set doesn't exist for world reference: " + world_reference);
            return null;
        }

        var group = set.WorldAssetGroups.FirstOrDefault(g => g.WorldElementType == element_type);
        if (group == null)
        {
            Debug.LogError("Asset Group doesn't exist for element type: " + element_type.ToString());
            return null;
        }

        // An empty group returns null without logging. Any out-of-range index, negative or too
        // large, falls back to the first sprite. For example, with 3 sprites, index 5 and index -1
        // both return sprite 0, while index 2 returns sprite 2.
        var count = group.Sprites.Count;
        if (count == 0)
        {
            return null;
        }
        if (element_index < 0 || element_index >= count)
        {
            return group.Sprites.FirstOrDefault();
        }

        return group.Sprites[element_index];
    }

    /// <summary>
    /// PlayStation 3, 4 and 5 styles all share the PS5 icon set.
    /// </summary>
    private bool IsPlaystationDevice(InputDeviceStyle style)
    {
        return style == InputDeviceStyle.PlayStation3 ||
               style == InputDeviceStyle.PlayStation4 ||
               style == InputDeviceStyle.PlayStation5;
    }
}

/// <summary>
/// Sprites for one world, grouped by element type and selected in GetWorldAsset by matching
/// WorldReference.
/// </summary>
[Serializable]
public class WorldAssetGroupSet
{
    public string WorldReference;
    public List<WorldAssetGroup> WorldAssetGroups = new List<WorldAssetGroup>();
}

[Serializable]
public class WorldAssetGroup
{
    public WorldElementType WorldElementType;
    public List<Sprite> Sprites;
}

/// <summary>
/// This reference/asset pair is shared by the talent, ability, class, ingredient and relic icon
/// lists.
/// </summary>
[Serializable]
public class TalentIcon
{
    public string Reference;
    public Sprite Icon;
}

[Serializable]
public class PrefabObject
{
    public string Reference;
    public GameObject Prefab;
}

[Serializable]
public class EnvironmentImage
{
    public string Reference;
    public Sprite Image;
}

[Serializable]
public class CombatStatIcon
{
    public CombatStat Reference;
    public Sprite Icon;
}

[Serializable]
public class AnimatorObject
{
    public string Reference;
    public AnimatorOverrideController AnimationController;
}

[Serializable]
public class HelperObject
{
    public string Reference;
    public Helper Helper;
}

[Serializable]
public class AnimatedTalentIcon
{
    public string Reference;
    public Sprite[] AnimationSprites;
}

/// <summary>
/// Keyed by InControl control type rather than by a string reference.
/// </summary>
[Serializable]
public class GamepadInputIcon
{
    public InputControlType InControlType;
    public Sprite Icon;
}
