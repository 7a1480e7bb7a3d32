/*
 * Scriptable asset, created from the ScriptableObjects/ResourcesData menu, that holds shared
 * references assigned in the Unity inspector. It stores a death particle object, enemy prefabs,
 * icon lists by category, gamepad glyph sets for two controller families, particle, ability,
 * animator and helper objects, and world, character and environment image sets.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ResourcesData", menuName = "ScriptableObjects/ResourcesData", order = 1)]
public class ResourcesData : ScriptableObject
{
    public GameObject DeathParticles;

    /// <summary>
    /// Every list starts empty rather than null, so code can iterate it before any entries are
    /// assigned.
    /// </summary>
    public List<EnemyUnit> AllEnemyPrefabs = new List<EnemyUnit>();

    public List<TalentIcon> TalentIcons = new List<TalentIcon>();
    /// <summary>
    /// Ability, class, ingredient and relic icons reuse the TalentIcon entry type.
    /// </summary>
    public List<TalentIcon> AbilityIcons = new List<TalentIcon>();
    public List<TalentIcon> ClassIcons = new List<TalentIcon>();
    public List<TalentIcon> IngredientIcons = new List<TalentIcon>();
    public List<TalentIcon> RelicIcons = new List<TalentIcon>();
    public List<AnimatedTalentIcon> AnimatedTalentIcons = new List<AnimatedTalentIcon>();
    public List<CombatStatIcon> CombatStatIcons = new List<CombatStatIcon>();
    public List<ResourceTokenImageSet> ResourceTokenImageSets = new List<ResourceTokenImageSet>();

    /// <summary>
    /// PS5 and X Series glyphs are kept in separate lists, one for each controller family.
    /// </summary>
    public List<GamepadInputIcon> PS5GamepadInputIcons = new List<GamepadInputIcon>();
    public List<GamepadInputIcon> XSeriesGamepadInputIcons = new List<GamepadInputIcon>();

    public List<ParticleObject> ParticleSystems = new List<ParticleObject>();
    public List<PrefabObject> AbilityPrefabs = new List<PrefabObject>();
    public List<AnimatorObject> AnimatorObjects = new List<AnimatorObject>();
    public List<HelperObject> HelperObjects = new List<HelperObject>();

    public List<WorldAssetGroupSet> WorldAssetGroupSets = new List<WorldAssetGroupSet>();
    public List<CharacterImage> CharacterImage = new List<CharacterImage>();
    public List<EnvironmentImage> EnvironmentImage = new List<EnvironmentImage>();

}
