/*
 * Offers two herb types. Normally it raises a run manager event carrying both, so a listener can
 * present the choice. When both are granted it adds one of each directly, waiting for the player's
 * resource to be initialised if it does not exist yet. Subclasses supply the herb types and may
 * force the grant.
 */
using UnityEngine.Events;

public abstract class IngredientChoiceTalent : Talent
{
    public abstract HerbType HerbTypeA { get; }
    public abstract HerbType HerbTypeB { get; }

    /// <summary>
    /// True only when a run manager exists and its sheet has green fingers; subclasses can return
    /// true outright.
    /// </summary>
    protected virtual bool GetBothIngredients => runManager != null && runManager.CharacterSheet.HasGreenFingers;

    public override string Description { get {
        if (GetBothIngredients)
        {
            return "Collect " + HerbTypeA.ToString() + " and " + HerbTypeB.ToString();
        }
        else
        {
            return "Choose either " + HerbTypeA.ToString() + " or " + HerbTypeB.ToString() + " to collect";
        }
    }}
    protected override string GetLocalizedDescription()
    {
        // Starts from the base localized text and swaps in the both-ingredients entry when needed.
        // Herb names come from General-Herb-<type> keys and fill {0} and {1}.
        var descriptionToFormat = base.GetLocalizedDescription();
        var localisationManager = Manager.Get<LocalizationManager>();
        if (GetBothIngredients)
        {
            descriptionToFormat = localisationManager.GetLocalizedValue("Talent-IngredientChoice-DescriptionBoth");
        }
        var herbA = localisationManager.GetLocalizedValue("General-Herb-" + HerbTypeA.ToString());
        var herbB = localisationManager.GetLocalizedValue("General-Herb-" + HerbTypeB.ToString());
        return string.Format(descriptionToFormat, herbA, herbB);
    }

    public override void Equip()
    {
        if (GetBothIngredients)
        {
            if (playerUnit.Resource == null)
            {
                playerUnit.OnResourceInitialised.AddListener(InstantlyGainIngredients);
            }
            else
            {
                InstantlyGainIngredients();
            }
        }
        else
        {
            runManager.OnHerbChoiceGenerated.Invoke(HerbTypeA, HerbTypeB);
        }
    }

    void InstantlyGainIngredients()
    {
        var playerHerbs = playerUnit.Resource as Herbs;
        playerHerbs.ChangeHerbCount(HerbTypeA, 1, true);
        playerHerbs.ChangeHerbCount(HerbTypeB, 1, true);
        runManager.OnClassSet.RemoveListener(InstantlyGainIngredients);
    }
}
