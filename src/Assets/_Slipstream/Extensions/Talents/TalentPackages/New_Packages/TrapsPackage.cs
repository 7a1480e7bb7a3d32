/*
 * Talent package with two rare talents, one epic talent and one ability; it picks one rare talent
 * and its ability as showcases, and its localisation keys use 'Traps'.
 */
using System;

public class TrapsPackage : TalentPackage
{
    public override string ReferenceName => "Minefield";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(SpringLoadedTalent),
                typeof(PreperationTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<System.Type>() {
                typeof(MysteryEggTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(SpikeTrapAbility)
            };
            return list;
        }
    }
    public override Type ShowcaseTalentAType => typeof(SpringLoadedTalent);
    /// <summary>
    /// Icon lookup first asks for a talent icon named 'SpikeTrapAbility', then, on null, for the
    /// ability icon 'SpikeTrap'.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(SpikeTrapAbility);
}
