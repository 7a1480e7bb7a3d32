using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A look for the player's character. Every skin but the default is won by completing the challenge that names it as its SkinReference, and is then selectable for that challenge's class.
/// </summary>
public abstract class CharacterSkin
{
    private static List<CharacterSkin> allSkins;

    public string Reference => GetType().ToString();
    public bool IsDefaultSkin => Reference == ClassData.DEFAULT_CHARACTER_SKIN_REFERENCE;
    public string DisplayName => Manager.Get<LocalizationManager>().GetLocalizedValue("Skin-" + Reference.Replace("Skin", ""));
    public string Description => Manager.Get<LocalizationManager>().GetLocalizedValue("Skin-" + Reference.Replace("Skin", "") + "-Description");

    /// <summary>
    /// The character image and animator reference used in place of the class' own, empty for the default skin
    /// </summary>
    public virtual string CharacterVisualOverrideReference => IsDefaultSkin ? "" : Reference.Replace("Skin", "");

    protected virtual bool UnlockedByChallenge => true;

    public virtual void ApplySkin() { }

    private static List<CharacterSkin> AllSkins
    {
        get
        {
            if (allSkins == null)
            {
                allSkins = TypeUtility.GetNonAbstractInheritedTypesOfType<CharacterSkin>().Select(t => (CharacterSkin)Activator.CreateInstance(t)).ToList();
            }
            return allSkins;
        }
    }

    public static CharacterSkin GetCharacterSkin(string reference)
    {
        return AllSkins.FirstOrDefault(s => s.Reference == reference) ?? AllSkins.First(s => s.IsDefaultSkin);
    }

    public static List<CharacterSkin> GetCharacterSkinsForClass(PlayerClass player_class)
    {
        List<ChallengeData> completed_challenges = Manager.Get<ChallengeManager>().GetChallengeDataForClass(player_class).Where(c => c.IsCompleted).ToList();
        return AllSkins.Where(s => s.IsDefaultSkin || (s.UnlockedByChallenge && completed_challenges.Any(c => c.SkinReference == s.Reference))).ToList();
    }
}
