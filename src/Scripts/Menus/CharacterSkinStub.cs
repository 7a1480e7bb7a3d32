/*
 * Lets the player cycle through the skins of a class and saves each choice. SetCharacterClass
 * loads the saved skin and the class's skin list, and it must run before the next and previous
 * methods, which index into that list. Each selection writes the skin reference to SaveManager,
 * then rewrites the name and description texts.
 */
using InControl;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A small UI object that lets the player select their character's skin
/// Will not activate if the class does not have multiple available skins
/// </summary>
public class CharacterSkinStub : Stub
{
    public RunSetupPanel RunSetupPanel;
    public GameObject StubArea; //the game object that has all content on this stub, used to hide it
    public TMP_Text SkinName;
    public TMP_Text SkinDescription;

    private List<CharacterSkin> characterSkins;
    private CharacterSkin currentCharacterSkin;

    private void Update()
    {
        // Skin inputs are read only while the run setup panel is visible.
        if (RunSetupPanel.Hidden)
        {
            return;
        }

        if (InputManager.TalentedActionSet.SelectNextSkin.WasPressed)
        {
            OnNextSkinSelected();
        }

        if (InputManager.TalentedActionSet.SelectPreviousSkin.WasPressed)
        {
            OnPreviousSkinSelected();
        }
    }

    public void SetCharacterClass(PlayerClass player_class)
    {
        // The saved skin may not be in this class's list. In that case IndexOf returns -1 below:
        // "next" gives (-1 + 1) % n = 0, the first skin, and "previous" gives -2, which wraps to
        // the last skin.
        currentCharacterSkin = SaveManager.GetPreviouslySelectedCharacterSkin();
        characterSkins = CharacterSkin.GetCharacterSkinsForClass(player_class);

        bool showSelector = characterSkins.Count > 1;
        StubArea.SetActive(showSelector);

        if (!showSelector)
        {
            return;
        }

        RefreshCharacterSkin();
    }

    public void OnNextSkinSelected()
    {
        // Wraps forward with modulo; for example, with 3 skins and the current one at index 2, (2
        // + 1) % 3 = 0.
        int nextIndex = (characterSkins.IndexOf(currentCharacterSkin) + 1) % characterSkins.Count;
        SelectCharacterSkin(characterSkins[nextIndex]);
    }

    public void OnPreviousSkinSelected()
    {
        //looping backwards
        int nextIndex = characterSkins.IndexOf(currentCharacterSkin) - 1;
        // Any negative index wraps to the last skin; this happens from index 0, or when the
        // current skin is not in the list.
        if (nextIndex < 0)
        {
            nextIndex = characterSkins.Count - 1;
        }
        SelectCharacterSkin(characterSkins[nextIndex]);
    }

    private void SelectCharacterSkin(CharacterSkin skin)
    {
        // The choice is persisted before the display is updated, so the saved skin and the shown
        // skin stay in step.
        SaveManager.SetPreviouslySelectedSkinType(skin.Reference);
        currentCharacterSkin = skin;
        RefreshCharacterSkin();
    }

    private void RefreshCharacterSkin()
    {
        SkinName.text = currentCharacterSkin.DisplayName;
        SkinDescription.text = currentCharacterSkin.Description;        
    }
}
