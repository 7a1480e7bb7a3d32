/*
 * Talent package with two rare talents, one epic talent and one ability; localisation keys use
 * 'Blobs', taken from the class name rather than the file name.
 */
using System;

public class BlobsPackage : TalentPackage
{
    public override string ReferenceName => "Gooing Gooing Gone";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(SlimeShellsTalent),
                typeof(OsmosisTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> EpicTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(MyGooTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(SummonOmegooAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(SlimeShellsTalent);
    /// <summary>
    /// Showcase A resolves to the talent icon 'SlimeShells'; B tries a talent icon named
    /// 'SummonOmegooAbility' first, then the ability icon 'SummonOmegoo'.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(SummonOmegooAbility);
}
