/*
 * Has a chance to open the shop whenever a rare talent is learnt. The learnt-talent base class is
 * set up through the overrides here: required rarity Rare, a requirement of 1 and a proc chance of
 * 0.25. ProcOnlyOnce is false, so it can trigger repeatedly. Each proc generates a new shop and
 * enters it.
 */
using UnityEngine;

public class PanicBuyTalent : OnTalentLearntTalent
{
    #region Display Fields
    public override string ReferenceName
    {
        get
        {
            return "Panic Buy";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you learn a Rare Talent you have a " + 100f * ProcChance + "% chance to Enter the Shop";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override TalentRarity RequiredRarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override int Requirement
    {
        get
        {
            return 1;
        }
    }

    public override bool ProcOnlyOnce
    {
        get
        {
            return false;
        }
    }

    public override float ProcChance
    {
        get
        {
            return 0.25f;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * ProcChance);
    }

    #endregion

    #region Public Methods

    public override void ProcTalent()
    {
        base.ProcTalent();

        // Runs after the base proc handling, so that handling completes before control passes to
        // the shop.
        runManager.GenerateAndEnterShop();
    }

    #endregion
}
