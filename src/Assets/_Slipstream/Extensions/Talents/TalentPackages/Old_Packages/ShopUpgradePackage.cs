/*
 * Talent package with two rare and two epic talent types and no ability override, so AbilityTypes
 * is empty; localisation keys use 'ShopUpgrade'.
 */
using System;

public class ShopUpgradePackage : TalentPackage
{
    public override string ReferenceName => "Refurbish";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(TopDollarTalent),
                typeof(TwoForOneTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(HighRollerTalent),
                typeof(ShelfSpaceTalent)
            };
            return list;
        }
    }

    /// <summary>
    /// Showcases take one rare and one epic talent, whose icons are looked up as 'TwoForOne' and
    /// 'ShelfSpace'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(TwoForOneTalent);
    public override Type ShowcaseTalentBType => typeof(ShelfSpaceTalent);
}
