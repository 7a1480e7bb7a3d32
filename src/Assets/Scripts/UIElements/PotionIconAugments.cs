/*
 * Colours and fills the cork and label augment icons on a potion icon, taking the label from the
 * second ingredient and the cork from the third. HerbType.Length serves as "no ingredient": it
 * hides the label but still shows a default cork sprite. Sprites are looked up by the herb's enum
 * name plus a suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotionIconAugments : Stub
{
    public Image CorkAugmentIcon;

    public Image LabelAugmentIcon;

    private ResourcesManager resourcesManager;

    protected override void Awake()
    {
        base.Awake();
        // resourcesManager is set here, so SetIngredients depends on Awake having run first.
        resourcesManager = Manager.Get<ResourcesManager>();
    }

    public void SetIngredients(Color color, HerbType second_ingredient, HerbType third_ingredient)
    {
        SetColor(color);
        UpdateLabel(second_ingredient);
        UpdateCork(third_ingredient);
    }

    public void SetColor(Color color)
    {
        CorkAugmentIcon.color = color;
        LabelAugmentIcon.color = color;
    }

    private void UpdateLabel(HerbType label_ingredient)
    {
        if (label_ingredient == HerbType.Length)
        {
            LabelAugmentIcon.gameObject.SetActive(value: false);
            return;
        }
        LabelAugmentIcon.gameObject.SetActive(value: true);
        // The lookup key is the enum member's name with "Small" appended.
        LabelAugmentIcon.sprite = resourcesManager.GetIngredientIcon(label_ingredient.ToString() + "Small");
    }

    private void UpdateCork(HerbType cork_ingredient)
    {
        // The cork is never hidden; with no third ingredient it uses the "DefaultCork" sprite.
        if (cork_ingredient == HerbType.Length)
        {
            CorkAugmentIcon.gameObject.SetActive(value: true);
            CorkAugmentIcon.sprite = resourcesManager.GetIngredientIcon("DefaultCork");
        }
        else
        {
            CorkAugmentIcon.gameObject.SetActive(value: true);
            CorkAugmentIcon.sprite = resourcesManager.GetIngredientIcon(cork_ingredient.ToString() + "Cork");
        }
    }
}
