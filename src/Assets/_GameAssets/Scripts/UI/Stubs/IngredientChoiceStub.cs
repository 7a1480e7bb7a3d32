/*
 * One selectable herb option. SetIngredient stores the herb type, shows its enum name as the label
 * and looks up the icon by that same name string. The choose button handler raises
 * OnIngredientClicked with the stored type, which IngredientChoicePanel listens to.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class IngredientChoiceStub : Stub
{
    public UnityEvent<HerbType> OnIngredientClicked = new UnityEvent<HerbType>();

    public Image IngredientIcon;
    public TMP_Text IngredientName;

    private HerbType herbType;
    private ResourcesManager resourcesManager;

    protected override void Awake()
    {
        base.Awake();
        resourcesManager = Manager.Get<ResourcesManager>();
    }

    public void SetIngredient(HerbType herb_type)
    {
        herbType = herb_type;
        IngredientName.text = herb_type.ToString();
        IngredientIcon.sprite = resourcesManager.GetIngredientIcon(herb_type.ToString());
    }

    public void OnChooseButtonClicked()
    {
        // Raises the herb most recently set; before any SetIngredient call this is the enum's
        // default value.
        OnIngredientClicked.Invoke(herbType);
    }
}
