/*
 * Drives one ability slot button in the HUD: Refresh(Ability, int) binds an ability and slot
 * index, and the parameterless Refresh, run every frame from Update, recolours the icon and
 * updates the cooldown text, charge count and potion overlay from that ability. Clicking either
 * loads the ability's recipe into the potion crafting panel when that panel is shown, or activates
 * the ability. Hover and drag callbacks raise slot and ability events for listeners, and dragging
 * moves AbilityDraggableArea with the pointer. All of these read the shared targetAbility and
 * slotIndex set by the last Refresh(Ability, int).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using InControl;

/// <summary>
/// Because IPointerEnterHandler and IPointerExitHandler are listed again here, the event system
/// calls this class's OnPointerEnter and OnPointerExit rather than ButtonStub's, so ButtonStub's
/// hover events are not raised for ability slots.
/// </summary>
public class AbilityStub : ButtonStub, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public class SlotIndexEvent : UnityEvent<int> { };
    public SlotIndexEvent OnSlotHovered = new SlotIndexEvent();
    public SlotIndexEvent OnSlotDehovered = new SlotIndexEvent();

    public AbilityEvent OnAbilityDragStarted = new AbilityEvent();
    public AbilityEvent OnAbilityDragEnded = new AbilityEvent();

    public Image AbilityIcon;
    public PotionIconAugments PotionIconAugments;
    public RectTransform AbilityDraggableArea;

    public Image AbilityBacking;
    public Image HoverOverlay;

    public TMP_Text CooldownDisplay;

    public GameObject ChargesStub;
    public TMP_Text ChargesRemainingDisplay;

    public bool IsDragged { get; private set; }
    public bool IsHovered { get; private set; }

    /// <summary>
    /// Taken from the UI manager in Awake and used to decide whether a press applies a recipe or
    /// activates the ability.
    /// </summary>
    private PotionCraftingPanel potionCraftingPanel;

    private Ability targetAbility;
    private int slotIndex;

    /// <summary>
    /// ButtonStub.OnPointerClick reads this, so clicking an empty slot or an ability that cannot be
    /// manually activated raises OnButtonClickFailed instead of OnButtonClicked.
    /// </summary>
    protected override bool Available
    {
        get
        {
            return this.targetAbility != null && this.targetAbility.CanActivateAbilityManually;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.potionCraftingPanel = this.uiManager.GetPanel<PotionCraftingPanel>();
    }

    /// <summary>
    /// Binding null empties the slot; the cooldown text is hidden here because the parameterless
    /// Refresh returns before it touches the cooldown when there is no ability.
    /// </summary>
    public void Refresh(Ability ability, int slot_index)
    {
        this.targetAbility = ability;
        this.slotIndex = slot_index;
        if (this.targetAbility == null)
        {
            this.CooldownDisplay.gameObject.SetActive(false);
        }
        else
        {
            this.AbilityIcon.sprite = this.targetAbility.Icon;
        }
        this.AbilityIcon.gameObject.SetActive(this.targetAbility != null);
        this.AbilityBacking.enabled = this.targetAbility != null;
        this.Refresh();
    }

    private void Update()
    {
        this.Refresh();
    }

    /// <summary>
    /// When there is no ability this only hides the hover overlay, potion augments and charges
    /// stub. Otherwise the colour is white, grey if the ability cannot be manually activated, and
    /// darker still when it has no charges. That last case overrides the grey one: (grey + black) /
    /// 2 gives (0.25, 0.25, 0.25, 1).
    /// </summary>
    public void Refresh()
    {
        if (this.HoverOverlay != null)
        {
            this.HoverOverlay.gameObject.SetActive(this.IsHovered);
        }
        this.PotionIconAugments.gameObject.SetActive(false);
        if (this.targetAbility == null)
        {
            if (this.ChargesStub != null)
            {
                this.ChargesStub.SetActive(false);
            }
            return;
        }
        Color color = Color.white;
        if (!this.targetAbility.CanActivateAbilityManually)
        {
            color = Color.grey;
        }
        if (!this.targetAbility.AbilityHasCharges)
        {
            color = (Color.grey + Color.black) / 2;
        }
        this.AbilityIcon.color = color;
        this.AbilityBacking.color = color;
        // Cooldown is shown only while the ability is on cooldown and still has charges. The
        // "{0:0}" format rounds to a whole number, so 2.6 seconds remaining shows as 3.
        this.CooldownDisplay.gameObject.SetActive(this.targetAbility.AbilityIsOnCooldown && this.targetAbility.AbilityHasCharges);
        this.CooldownDisplay.text = string.Format("{0:0}", this.targetAbility.CooldownRemaining);
        this.ChargesStub.SetActive(this.targetAbility.AbilityUsesCharges);
        this.ChargesRemainingDisplay.text = this.targetAbility.ChargesRemaining.ToString();

        // The augments were hidden at the top of Refresh, so they reappear only for potion
        // abilities and take the same tint as the icon.
        if (this.targetAbility.IsPotionAbility)
        {
            this.PotionIconAugments.SetIngredients(color, this.targetAbility.SecondIngredient, this.targetAbility.ThirdIngredient);
            this.PotionIconAugments.gameObject.SetActive(true);
        }
    }

    #region Button Overrides
    /// <summary>
    /// Only stores the flag; nothing shown here reads IsDragged.
    /// </summary>
    public void SetDragging(bool _dragging)
    {
        this.IsDragged = _dragging;
    }

    public void OnAbilityIconPressed()
    {
        if (this.targetAbility == null)
        {
            return;
        }

        // While the crafting panel is open, the slots are emptied before the recipe is applied so
        // it is not mixed with ingredients already placed; the ability is not activated in that
        // case.
        List<HerbType> recipe = this.targetAbility.GetRecipe();

        if (this.potionCraftingPanel.Shown)
        {
            this.potionCraftingPanel.EmptyAllSlots();
            this.potionCraftingPanel.TryApplyRecipe(recipe);
        }
        else if (this.targetAbility.CanActivateAbilityManually)
        {
            this.targetAbility.Activate(false, true, true);
        }
    }
    #endregion

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The guards make repeated enter or exit calls raise the slot events once per real
        // transition.
        if (this.IsHovered)
        {
            return;
        }

        this.IsHovered = true;
        this.OnSlotHovered.Invoke(this.slotIndex);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!this.IsHovered)
        {
            return;
        }

        this.IsHovered = false;
        this.OnSlotDehovered.Invoke(this.slotIndex);
    }

    /// <summary>
    /// Moves the draggable area up to this stub's parent so it can follow the pointer freely while
    /// the stub stays in place.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Ability ability = this.targetAbility;
        if (ability == null)
        {
            return;
        }
        this.OnAbilityDragStarted.Invoke(ability);
        this.AbilityDraggableArea.transform.SetParent(this.transform.parent);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Ability ability = this.targetAbility;
        if (ability == null)
        {
            return;
        }

        // Puts the draggable area back under this stub as sibling index 1 with zero local
        // position, snapping the icon back into its slot.
        this.OnAbilityDragEnded.Invoke(ability);

        this.AbilityDraggableArea.transform.SetParent(this.transform);
        this.AbilityDraggableArea.transform.SetSiblingIndex(1);
        this.AbilityDraggableArea.transform.localPosition = Vector3.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (this.targetAbility == null)
        {
            return;
        }
        this.AbilityDraggableArea.transform.position = this.GetUISpaceMousePosition();
    }
}
