/*
 * Shows a talent as a button whose icon and background are coloured from the talent, and raises
 * hover and dehover TalentEvents that carry the target talent. For ability-gain talents whose
 * ability is a potion, it also shows PotionIconAugments with that ability's ingredients and hides
 * them otherwise. Colour rules are virtual so subclasses can change them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TalentStub : ButtonStub, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    public Image TalentIcon;

    public Image Background;

    public Talent TargetTalent;

    public PotionIconAugments PotionIconAugments;

    public TalentEvent OnTalentHovered = new TalentEvent();

    public TalentEvent OnTalentDehovered = new TalentEvent();

    public virtual Color StubColor
    {
        get
        {
            // The debugging flag overrides the background tint with red.
            if (TargetTalent.MarkedForDebugging)
            {
                return Color.red;
            }
            return TargetTalent.TintColor;
        }
    }

    public virtual Color IconColor
    {
        get
        {
            // Mythic talents keep a white icon; all others use the talent's tint.
            if (TargetTalent.Rarity != TalentRarity.Mythic)
            {
                return TargetTalent.TintColor;
            }
            return Color.white;
        }
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        OnTalentHovered.Invoke(TargetTalent);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        OnTalentDehovered.Invoke(TargetTalent);
    }

    public virtual void SetTalent(Talent talent)
    {
        TargetTalent = talent;
        TalentIcon.sprite = talent.DisplayIcon;
        // Colours are applied before the augment check, and SetIngredients then sets the augment
        // colour again.
        RefreshColours(talent);
        if (PotionIconAugments != null)
        {
            // Augments are hidden first so a previous potion talent's icons do not remain when the
            // stub shows a different talent.
            PotionIconAugments.gameObject.SetActive(value: false);
            if (talent is AbilityGainTalent abilityGainTalent && abilityGainTalent.AbilityToGain != null && abilityGainTalent.AbilityToGain.IsPotionAbility)
            {
                PotionIconAugments.gameObject.SetActive(value: true);
                PotionIconAugments.SetIngredients(IconColor, abilityGainTalent.AbilityToGain.SecondIngredient, abilityGainTalent.AbilityToGain.ThirdIngredient);
            }
        }
    }

    protected virtual void RefreshColours(Talent talent)
    {
        TalentIcon.color = IconColor;
        Background.color = StubColor;
        if (PotionIconAugments != null)
        {
            PotionIconAugments.SetColor(IconColor);
        }
    }
}
