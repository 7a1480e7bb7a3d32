/*
 * Talent package with two rare talents, one epic talent and one ability, showcasing its epic
 * talent and its ability; localisation keys read 'TalentPackage-ShopItems-Name' and
 * 'TalentPackage-ShopItems-Description'.
 */
using System;

public class ShopItemsPackage : TalentPackage
{
    public override string ReferenceName => "Online Shopping";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(SponsorshipTalent),
                typeof(SlotMachineTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(DropShipTalent)
            };
            return list;
        }
    }
    /// <summary>
    /// Overrides the base's empty default, so AbilityTypes here has one entry.
    /// </summary>
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<System.Type>() {
                typeof(SurplusAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(DropShipTalent);
    /// <summary>
    /// The talent lookup on 'SurplusAbility' comes first; 'Surplus' is asked for as an ability icon
    /// only if that returns null.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(SurplusAbility);
}
