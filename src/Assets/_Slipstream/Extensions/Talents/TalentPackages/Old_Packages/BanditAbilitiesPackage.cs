/*
 * Talent package with two rare talents, one epic talent and one ability, whose showcases are its
 * epic talent and its ability; localisation keys use 'BanditAbilities'.
 */
using System;

public class BanditAbilitiesPackage : TalentPackage
{
    public override string ReferenceName => "Bluff";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(EnkindledWeaponTalent),
                typeof(ChipsAreDownTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(FourOfAKindTalent)
            };
            return list;
        }
    }
    /// <summary>
    /// Replaces the base's empty default, so AbilityTypes is not empty for this package.
    /// </summary>
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(RouletteAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(FourOfAKindTalent);
    /// <summary>
    /// For the ability showcase, the talent lookup on 'RouletteAbility' comes first, and the
    /// ability icon 'Roulette' is used only if that returns null.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(RouletteAbility);
}
