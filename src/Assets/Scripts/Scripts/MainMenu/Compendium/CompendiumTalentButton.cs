/*
 * One talent cell in the compendium grid. It stores the talent, its index and its locked state,
 * draws itself and reports its index through OnClicked when clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class CompendiumTalentButton : ButtonStub
{
    public CanvasGroup CanvasGroup;
    public TMP_Text TalentName;
    public Image TalentImage;
    public Image IngredientImage;
    public Image TalentBacking;
    public UnityEvent<int> OnClicked = new UnityEvent<int>();

    public Talent Talent;
    public int ButtonIndex;
    public bool Locked;

    ResourcesManager resourcesManager;

    protected override void Awake()
    {
        base.Awake();

        resourcesManager = Manager.Get<ResourcesManager>();

        CanvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        OnClicked.Invoke(ButtonIndex);
    }

    public void SetTalent(bool locked, Talent talent, int index)
    {
        Locked = locked;
        Talent = talent;
        ButtonIndex = index;

        // The herb icon appears only for an unlocked ability with a second ingredient. A
        // SecondIngredient equal to HerbType.Length counts as none, and the icon is looked up by
        // herb name plus "Small".
        if(locked == false && talent is AbilityGainTalent ability_gain_talent && (ability_gain_talent.AbilityToGain.SecondIngredient != HerbType.Length))
        {
            IngredientImage.gameObject.SetActive(true);
            IngredientImage.sprite = resourcesManager.GetIngredientIcon(ability_gain_talent.AbilityToGain.SecondIngredient.ToString() + "Small");
        }
        else
        {
            IngredientImage.gameObject.SetActive(false);
        }

        // The sprite is set even when locked; the locked branch then paints it half-transparent
        // black so only the silhouette shows.
        TalentImage.sprite = talent.DisplayIcon;
        TalentBacking.color = (locked ? Color.gray : talent.TintColor);

        if(locked)
        {
            TalentName.text = "???";
            TalentImage.color = new Color(0f, 0f, 0f, 0.5f);
            return;
        }

        TalentName.text = talent.ReferenceName;
        // Mythic icons keep their own colours; other rarities are tinted with the talent colour.
        TalentImage.color = (talent.Rarity == TalentRarity.Mythic ? Color.white : talent.TintColor);
        IngredientImage.color = talent.TintColor;
    }
}
