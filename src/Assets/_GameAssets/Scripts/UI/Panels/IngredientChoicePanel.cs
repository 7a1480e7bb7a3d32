/*
 * Offers a choice between two herbs whenever the run manager generates one, and adds the chosen
 * herb to the player's Herbs resource. HerbType.Length marks an empty slot. A choice that arrives
 * while one is pending is held in the next fields, where a later arrival overwrites it, and is
 * shown after the current choice is picked.
 */
using UnityEngine;

public class IngredientChoicePanel : Panel
{
    public IngredientChoiceStub IngredientChoiceStubA;
    public IngredientChoiceStub IngredientChoiceStubB;

    private RunManager runManager;

    public HerbType HerbTypeA = HerbType.Length;
    public HerbType HerbTypeB = HerbType.Length;

    private HerbType nextHerbTypeA = HerbType.Length;
    private HerbType nextHerbTypeB = HerbType.Length;

    protected override void Awake()
    {
        base.Awake();

        runManager = Manager.Get<RunManager>();
        runManager.OnHerbChoiceGenerated.AddListener(OnHerbChoiceGenerated);

        IngredientChoiceStubA.OnIngredientClicked.AddListener(OnIngredientChosen);
        IngredientChoiceStubB.OnIngredientClicked.AddListener(OnIngredientChosen);
    }

    private void OnHerbChoiceGenerated(HerbType herb_a, HerbType herb_b)
    {
        // A choice is pending when both slots are filled. The new pair is then queued rather than
        // shown, replacing any pair already queued.
        if (HerbTypeA != HerbType.Length && HerbTypeB != HerbType.Length)
        {
            nextHerbTypeA = herb_a;
            nextHerbTypeB = herb_b;
            return;
        }

        Show();
        HerbTypeA = herb_a;
        HerbTypeB = herb_b;
        IngredientChoiceStubA.SetIngredient(herb_a);
        IngredientChoiceStubB.SetIngredient(herb_b);
    }

    private void OnIngredientChosen(HerbType chosen_ingredient)
    {
        // The slots are cleared before the resource check. If the player's resource is not Herbs,
        // the method returns without hiding the panel or showing a queued choice.
        HerbTypeA = HerbType.Length;
        HerbTypeB = HerbType.Length;
        Herbs player_herbs = runManager.PlayerInstance.Resource as Herbs;
        if (player_herbs == null)
        {
            return;
        }
        player_herbs.ChangeHerbCount(chosen_ingredient, 1, report_change: true);

        // Because the current slots were cleared above, the queued pair passes the pending check
        // and is shown at once. The queue is emptied after that call.
        if (nextHerbTypeA != HerbType.Length || nextHerbTypeB != HerbType.Length)
        {
            OnHerbChoiceGenerated(nextHerbTypeA, nextHerbTypeB);
            nextHerbTypeA = HerbType.Length;
            nextHerbTypeB = HerbType.Length;
            return;
        }

        Hide();
    }
}
