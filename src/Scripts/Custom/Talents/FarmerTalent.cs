/*
 * Rolls a chance each time another talent is learnt and, when that talent is a forage talent, adds
 * one herb of the subclass's type to the player's herb resource. Subclasses choose the herb by
 * overriding targetIngredient, and can add behaviour through TriggerBonusEffect, which ProcTalent
 * calls after the herb is added. Display name and description come from localization keys with the
 * herb's localized name inserted.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public abstract class FarmerTalent : Talent
{
    /// <summary>
    /// True only while ProcTalent adds the herb and runs the bonus effect.
    /// </summary>
    private bool addingResourceFromProc = false;

    private static List<HerbType> herbTypes = new List<HerbType>()
    {
        HerbType.Bloodthistle,
        HerbType.Bubblebloom,
        HerbType.Cinderoot,
        HerbType.Mageleaf
    };

    protected abstract HerbType targetIngredient	{ get; }

    public override string ReferenceName => $"{targetIngredient} Farmer";

    public override string Description => $"Whenever you learn a [Forage] Talent, you have a {100f * procChance}% chance to collect an additional {targetIngredient}";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected virtual float procChance => 0.25f;

    public override string DisplayName
    {
        get
        {
            var localization_manager = Manager.Get<LocalizationManager>();

            string localized_reference = localization_manager.GetLocalizedValue("Talent-Farmer-Name");
            string localized_herb_type = localization_manager.GetLocalizedValue($"General-Herb-{targetIngredient}");

            return string.Format(localized_reference, localized_herb_type);
        }
    }

    protected override string GetLocalizedDescription()
    {
        var localization_manager = Manager.Get<LocalizationManager>();

        string localized_reference = localization_manager.GetLocalizedValue("Talent-Farmer-Description");
        string localized_herb_type = localization_manager.GetLocalizedValue($"General-Herb-{targetIngredient}");

        // The template gets the percentage as argument 0 and the herb name as argument 1, for
        // example 25 and the localized Cinderoot name.
        return string.Format(localized_reference, 100f * procChance, localized_herb_type);
    }

    public override void Equip()
    {
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)	
    {
        // Random.value lies in 0..1, so the handler continues only when the roll is at most
        // procChance, about one learnt talent in four at the default.
        if (Random.value > procChance)
            return;

        if (talent is not ForageTalent)
            return;

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The flag is raised before the herb is added and lowered after the bonus effect, so both
        // of them run with it set.
        addingResourceFromProc = true;

        (runManager.PlayerInstance.Resource as Herbs).ChangeHerbCount(targetIngredient, 1);

        TriggerBonusEffect();

        addingResourceFromProc = false;
    }

    private HerbType GetRandomOtherHerbType(HerbType herb)
    {
        var otherHerbs = herbTypes.Where(h => h != herb).ToList();

        return otherHerbs[Random.Range(0, otherHerbs.Count)];
    }

    protected virtual void TriggerBonusEffect() { }
}
