/*
 * Rare talent that, for each talent learnt from the shop that is a shop or crafting talent, has a
 * 10% chance to add a free new copy of it.
 */
using UnityEngine;

[TalentID("two_for_one")]
public class TwoForOneTalent : Talent
{
    const float PROC_CHANCE = 0.1f;

    public override string ReferenceName { get { return "2 for 1"; } }

    public override string Description { get { return "Whenever you purchase a Common Talent from the Shop you have a " + (100.0f * PROC_CHANCE).ToString() + "% chance to get another copy of it"; } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * PROC_CHANCE);
    }

    public override void Equip()
    {
        runManager.OnTalentLearntFromShop.AddListener(OnTalentLearnFromShop);
    }

    void OnTalentLearnFromShop(Talent talent)
    {
        if (!talent.IsShopOrCraftingTalent)
        { return; }

        // Values above 0.1 skip, so about one qualifying purchase in ten passes.
        if (Random.value > PROC_CHANCE)
        { return; }

        // The copy is a new instance of the same runtime type, which needs a parameterless
        // constructor. It is initialised with -1 before being added for free.
        Talent new_talent = (Talent)System.Activator.CreateInstance(talent.GetType());
        new_talent.Initialise(-1);

        runManager.AddTalentForFree(new_talent);

        ProcTalent();
    }
}
