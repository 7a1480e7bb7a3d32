/*
 * Shows one trait block of a class as a choice between a left and a right talent. SetTalentPair
 * reads the chosen side from the class data and fills the connectors and stubs, or shows a mystery
 * blank talent with its unlock level while the block is locked. Mouse clicks on the stubs, and
 * left or right triggers while this object is selected in the EventSystem, write the choice with
 * SetClassTrait and raise OnTraitSelectionChanged. chosenIndex changes only when SetTalentPair
 * runs again. OnTraitTalentSelected reports the talent on the chosen side.
 */
using InControl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TraitTalentPair : Stub, ISelectHandler
{

    public TreeTalentStub LeftTalentStub;
    public TreeTalentStub RightTalentStub;

    public GameObject LeftConnectorFill;
    public GameObject RightConnectorFill;

    public GameObject DotFill;

    public Button SelectionButton;

    public UnityEvent OnTraitSelectionChanged = new UnityEvent();

    public TalentEvent OnTraitTalentSelected = new TalentEvent();

    private ClassTraitBlock classTraitBlock;
    private PlayerClass playerClass;
    private int traitBlockIndex;
    /// <summary>
    /// 0 means the left talent and 1 the right; the value is cached when SetTalentPair runs.
    /// </summary>
    private int chosenIndex;

    private BlankTalent blankTalent;

    /// <summary>
    /// A trigger must read above 0.1 as well as be newly pressed before it counts.
    /// </summary>
    private const float DEAD_ZONE = 0.1f;

    protected override void Awake()
    {
        base.Awake();

        LeftTalentStub.OnTalentClicked.AddListener(OnLeftTalentClicked);
        RightTalentStub.OnTalentClicked.AddListener(OnRightTalentClicked);
    }

    public void SetTalentPair(PlayerClass player_class, int trait_block_index)
    {
        playerClass = player_class;
        traitBlockIndex = trait_block_index;
        classTraitBlock = player_class.ClassTraitBlocks[trait_block_index];

        chosenIndex = playerClass.ClassData.TraitBlockIndices[traitBlockIndex];

        bool trait_pair_is_unlocked = player_class.TraitIsUnlocked(trait_block_index);
        int trait_block_unlock_level = PlayerClass.CoreTalentUnlockLevels[trait_block_index];

        // DotFill is optional; pairs without it skip the dot.
        if (DotFill != null)
        {
            DotFill.SetActive(trait_pair_is_unlocked);
        }


        // A connector fills only on the chosen side, and only when the block is unlocked.
        LeftConnectorFill.SetActive(trait_pair_is_unlocked && chosenIndex == 0);
        RightConnectorFill.SetActive(trait_pair_is_unlocked && chosenIndex == 1);

        if (trait_pair_is_unlocked)
        {
            LeftTalentStub.SetTalent(classTraitBlock.GetChoiceTalents[0]);
            RightTalentStub.SetTalent(classTraitBlock.GetChoiceTalents[1]);

            LeftTalentStub.SetPurchased(chosenIndex == 0, true);
            RightTalentStub.SetPurchased(chosenIndex == 1, true);
        }
        else
        {
            // The blank talent is built once per pair and reused for both sides on later calls.
            if (blankTalent == null)
            {
                blankTalent = new BlankTalent();
                blankTalent.Initialise(-1);

                blankTalent.IsMysteryTalent = true;
                blankTalent.LevelRequirement = trait_block_unlock_level;
            }

            LeftTalentStub.SetTalent(blankTalent);
            RightTalentStub.SetTalent(blankTalent);

            LeftTalentStub.SetPurchased(false, true);
            RightTalentStub.SetPurchased(false, true);
        }
    }

    private void Update()
    {
        // The selection button is interactable only in gamepad mode, so only controller navigation
        // can select the pair itself.
        SelectionButton.interactable = InputManager.GamepadInputEnabled;

        // Only the pair currently selected in the EventSystem reacts to the triggers.
        if (EventSystem.current.currentSelectedGameObject != gameObject)
        {
            return;
        }

        if (InputManager.TalentedActionSet.AttackLeft.WasPressed && InputManager.TalentedActionSet.AttackLeft.Value > DEAD_ZONE)
        {
            // The talent argument is unused by the handlers, so null is passed.
            OnLeftTalentClicked(null);

            // RefreshSelectedTalent reads TraitBlockIndices directly instead of the cached
            // chosenIndex.
            RefreshSelectedTalent();
        }

        if (InputManager.TalentedActionSet.AttackRight.WasPressed && InputManager.TalentedActionSet.AttackRight.Value > DEAD_ZONE)
        {
            OnRightTalentClicked(null);

            RefreshSelectedTalent();
        }
    }

    public void OnLeftTalentClicked(Talent talent)
    {
        // Compares against the cached choice, so clicking the side already chosen writes nothing
        // and raises no event.
        if (chosenIndex == 0)
        {
            // Already chosen this one, no-op
            return;
        }

        playerClass.ClassData.SetClassTrait(traitBlockIndex, 0);
        OnTraitSelectionChanged.Invoke();
    }

    public void OnRightTalentClicked(Talent talent)
    {
        if (chosenIndex == 1)
        {
            // Already chosen this one, no-op
            return;
        }

        playerClass.ClassData.SetClassTrait(traitBlockIndex, 1);
        OnTraitSelectionChanged.Invoke();
    }

    public void OnSelect(BaseEventData eventData)
    {
        RefreshSelectedTalent();
    }

    private void RefreshSelectedTalent()
    {
        // OnSelect can fire before SetTalentPair has run, when there is no class to read yet.
        if (playerClass == null)
        {
            // Not set yet
            return;
        }

        Talent selected_talent = playerClass.ClassData.TraitBlockIndices[traitBlockIndex] == 0 ? LeftTalentStub.TargetTalent : RightTalentStub.TargetTalent;

        OnTraitTalentSelected.Invoke(selected_talent);
    }
}
