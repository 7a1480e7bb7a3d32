/*
 * Shows one class on the character-select bridge. SetCharacterClass stores the class and uses a
 * hidden placeholder for a null or hidden class. Otherwise it draws the class's most recently
 * selected skin, first making the shiny skin that selection once for a class that has never
 * equipped it.
 */
using System.Linq;
using UnityEngine;

public class CharacterBridgeSegment : MonoBehaviour
{
    [SerializeField]
    public SpriteRenderer CharacterSprite;

    public PlayerClass PlayerClass;

    private ResourcesManager resourcesManager;

    public void SetCharacterClass(PlayerClass player_class)
    {
        // Fetched on first use and reused on later calls.
        if (resourcesManager == null)
        {
            resourcesManager = Manager.Get<ResourcesManager>();
        }

        PlayerClass = player_class;

        if (player_class == null || player_class.Hidden)
        {
            CharacterSprite.sprite = resourcesManager.GetClassIcon("ComingSoon");
            // (grey + clear) / 2 is (0.25, 0.25, 0.25, 0.5); the sprite object is deactivated
            // straight after.
            CharacterSprite.color = (Color.grey + Color.clear) / 2f;
            CharacterSprite.gameObject.SetActive(false);
        }
        else
        {
            string characterImageReference = player_class.ReferenceName;

            // Runs at most once per class, because marking the class makes later calls skip this
            // block; a skin the player picks afterwards is therefore not overwritten.
            if (!player_class.ClassData.ShinySkinEverEquipped)
            {
                CharacterSkin shinySkin = CharacterSkin.GetCharacterSkinsForClass(player_class).FirstOrDefault(s => s.Reference == "ShinySkin");
                if (shinySkin != null)
                {
                    SaveManager.SetPreviouslySelectedSkinType(player_class, shinySkin.Reference);
                    SaveManager.MarkClassShinySkinEquipped(player_class);
                }
            }

            // Update this segment to show the class' currently selected skin.
            CharacterSkin skin = CharacterSkin.GetCharacterSkin(SaveManager.GetClassData(player_class.GetType().ToString()).MostRecentlySelectedSkin);
            // A skin's visual override replaces the class reference name as the image key.
            if (!string.IsNullOrEmpty(skin.CharacterVisualOverrideReference))
            {
                characterImageReference = skin.CharacterVisualOverrideReference;
            }

            CharacterSprite.sprite = resourcesManager.GetCharacterImage(characterImageReference);
            // Locked classes are drawn as (black + clear) / 2, a half-transparent black
            // silhouette.
            CharacterSprite.color = player_class.Unlocked ? Color.white : (Color.black + Color.clear) / 2f;
        }
    }
}
