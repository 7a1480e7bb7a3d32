/*
 * Lets the player pick a class from a fixed row of buttons and stores the choice only in
 * SaveManager. RefreshClassDetails runs in Awake, after each button press and every frame, and
 * redraws from that saved value. It sets the character image and its size, the trait and mastery
 * areas, and each button's icon and alpha. Buttons beyond the number of classes show a placeholder
 * at low alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

/// <summary>
/// Lets the player select between unlocked classes
/// to play with
/// </summary>
public class ClassSelectStub : MonoBehaviour
{
    /// <summary>
    /// Reads the shared PlayerClass.Classes list on every access.
    /// </summary>
    public List<PlayerClass> Classes
    {
        get
        {
            return PlayerClass.Classes;
        }
    }

    public PlayerClass CurrentlySelectedClass
    {
        get
        {
            return SaveManager.GetPreviouslySelectedClass();
        }
    }

    public List<Button> ClassSelectionButtons = new List<Button>();
    public List<Image> ClassIcons = new List<Image>();
    public Image CharacterImage;
    public TMP_Text UnlockInfo;

    private ResourcesManager resourcesManager;

    public GameObject TraitsStub;
    public GameObject MasteryStub;

    void Awake()
    {
        resourcesManager = Manager.Get<ResourcesManager>();

        RefreshClassDetails();

        // The unlocked count is computed once in Awake, so the text does not change if a class is
        // unlocked while this object exists.
        int unlocked = 0;
        for (int i = 0; i < Classes.Count; i++)
        {
            if (Classes[i].Unlocked)
            {
                unlocked++;
            }
        }

        UnlockInfo.text = "(" + unlocked.ToString() + "/" + Classes.Count.ToString() + ") Unlocked";
    }

    public void OnClassButtonSelected(int class_index)
    {
        // Indices at or past the class count, such as those of spare buttons, are ignored.
        if (class_index >= Classes.Count)
        {
            return;
        }

        // The selection is stored as the class's full type name string.
        SaveManager.SetPreviouslySelectedClassType(Classes[class_index].GetType().ToString());
        RefreshClassDetails();
    }

    void Update()
    {
        RefreshClassDetails();
    }

    public void RefreshClassDetails()
    {
        PlayerClass currentClass = CurrentlySelectedClass;

        // On a missing saved class, the first class is selected and saved; the method then
        // returns, so the rest of the redraw happens on the next call, at the latest on the next
        // frame's Update.
        if (currentClass == null)
        {
            Debug.LogError("Somehow a non-class type has got into the save manager. Selecting default class.");
            OnClassButtonSelected(0);
            currentClass = CurrentlySelectedClass;
            return;
        }

        Sprite characterSprite = resourcesManager.GetCharacterImage(currentClass.ReferenceName);
        Rect characterSpriteRect = characterSprite.rect;
        // Read before the sprite is replaced, because the new size is scaled against the old
        // sprite's pixel size.
        Rect currentCharacterSpriteRect = CharacterImage.sprite.rect;

        CharacterImage.sprite = characterSprite;

        Vector2 originalSize = CharacterImage.rectTransform.sizeDelta;
        // Keeps the ratio of displayed size to sprite pixels. For example, an old 100x200 sprite
        // shown at 300x600 and a new 150x200 sprite give 450x600.
        float newWidth = (characterSpriteRect.width / currentCharacterSpriteRect.width) * originalSize.x;
        float newHeight = (characterSpriteRect.height / currentCharacterSpriteRect.height) * originalSize.y;

        CharacterImage.rectTransform.sizeDelta = new Vector2(newWidth, newHeight);

        // Black (0,0,0,1) plus clear (0,0,0,0), halved, is (0,0,0,0.5): locked classes appear as a
        // half-transparent black silhouette.
        CharacterImage.color = currentClass.Unlocked ? Color.white : (Color.black + Color.clear) / 2;

        TraitsStub.SetActive(currentClass.Unlocked);
        MasteryStub.SetActive(currentClass.Unlocked);

        for (int i = 0; i < ClassSelectionButtons.Count; i++)
        {
            Button classButton = ClassSelectionButtons[i];
            // ClassIcons is indexed in parallel with the buttons, so it needs at least as many
            // entries.
            Image classIcon = ClassIcons[i];
            // A CanvasGroup is added when missing, so every button's alpha can be set below.
            CanvasGroup classButtonCanvasGroup = classButton.GetComponent<CanvasGroup>();

            if (classButtonCanvasGroup == null)
            {
                classButtonCanvasGroup = classButton.gameObject.AddComponent<CanvasGroup>();
            }

            List<PlayerClass> classes = Classes;

            if (classes.Count > i)
            {
                PlayerClass playerClass = classes[i];

                if (playerClass.Unlocked)
                {
                    classIcon.sprite = resourcesManager.GetClassIcon(playerClass.ReferenceName);
                }
                else
                {
                    classIcon.sprite = resourcesManager.GetClassIcon("Locked");
                }

                // The selected class's button is fully opaque, other classes are at 0.5, and
                // placeholder slots are at 0.25.
                classButtonCanvasGroup.alpha = playerClass == CurrentlySelectedClass ? 1f : 0.5f;
            }
            else
            {
                classIcon.sprite = resourcesManager.GetClassIcon("ComingSoon");
                classButtonCanvasGroup.alpha = 0.25f;
            }
        }        
    }
}
