/*
 * Talent package with two rare talents, one epic talent and one ability; each getter builds a
 * fresh list per call, so a caller can change the result without changing what the package returns
 * next time.
 */
using System;

public class QuiversPackage : TalentPackage
{
    public override string ReferenceName => "The Enemies Quiver";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(PoisonQuiverTalent),
                typeof(FinestLeatherTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(TinyQuiverTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(LockAndLoadAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(TinyQuiverTalent);
    /// <summary>
    /// 'LockAndLoadAbility' contains no 'Talent', so the talent icon lookup gets the full name; if
    /// that gives null, the ability icon 'LockAndLoad' is used instead.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(LockAndLoadAbility);
}
