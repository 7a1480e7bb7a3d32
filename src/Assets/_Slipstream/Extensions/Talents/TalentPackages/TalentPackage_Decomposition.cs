/*
 * Talent package with two rare and two epic talent types and no ability override, so AbilityTypes
 * is empty; localisation keys use 'Decomposition'.
 */
using System;

public class DecompositionPackage : TalentPackage
{
    public override string ReferenceName => "Decomposition";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(FesterTalent),
                typeof(BlightShellTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(BeyondTheGraveTalent),
                typeof(PestilenceTalent)
            };
            return list;
        }
    }

    /// <summary>
    /// Showcases pair one rare and one epic talent, looked up as the talent icons 'Fester' and
    /// 'Pestilence'.
    /// </summary>
    public override Type ShowcaseTalentAType => typeof(FesterTalent);
    public override Type ShowcaseTalentBType => typeof(PestilenceTalent);
}
