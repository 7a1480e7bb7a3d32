/*
 * Talent package with two rare and two epic talent types and no ability override, so AbilityTypes
 * stays empty; localisation keys use 'Sacrifice'.
 */
using System;

public class SacrificePackage : TalentPackage
{
    public override string ReferenceName => "Throw Away";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(MessySacrificeTalent),
                typeof(AllsFairTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(TheAltarTalent),
                typeof(PotentSacrificeTalent)
            };
            return list;
        }
    }

    /// <summary>
    /// Both showcases come from the epic list and resolve as the talent icons 'TheAltar' and
    /// 'PotentSacrifice'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(TheAltarTalent);
    public override Type ShowcaseTalentBType => typeof(PotentSacrificeTalent);
}
