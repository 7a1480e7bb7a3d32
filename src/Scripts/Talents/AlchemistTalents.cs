/*
 * Declares five talent packages, each with a display name, two rare and two epic talent types, and
 * two types to showcase. In every package here, showcase A is one of its rare talents and showcase
 * B one of its epic talents. Each list property builds a new list on every access, so a caller can
 * change the list it receives without affecting the package.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Showcases the first rare entry and the second epic entry.
/// </summary>
public class AlchemistExperiencePackage : TalentPackage
{
    public override string ReferenceName => "Mind over Matter";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(BurningKnowledgeTalent),
        typeof(CuriosityTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(BooksTalent),
        typeof(KnowingKnowledgeTalent)
    };
    public override Type ShowcaseTalentAType => typeof(BurningKnowledgeTalent);
    public override Type ShowcaseTalentBType => typeof(KnowingKnowledgeTalent);

}

/// <summary>
/// Showcases the first entry of each tier.
/// </summary>
public class AlchemistLootPackage : TalentPackage
{
    public override string ReferenceName => "Special Delivery";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(HourglassCollectorTalent),
        typeof(SceptersTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(ChocolateCollectorTalent),
        typeof(TranslationTalent)
    };
    public override Type ShowcaseTalentAType => typeof(HourglassCollectorTalent);
    public override Type ShowcaseTalentBType => typeof(ChocolateCollectorTalent);

}

/// <summary>
/// Showcases the second entry of each tier.
/// </summary>
public class AlchemistOnAbilityUsedPackage : TalentPackage
{
    public override string ReferenceName => "Use it or Lose It";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(ChakramsTalent),
        typeof(SparkCollectorTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(RefreshingSigilTalent),
        typeof(RekindleTalent)
    };
    public override Type ShowcaseTalentAType => typeof(SparkCollectorTalent);
    public override Type ShowcaseTalentBType => typeof(RekindleTalent);

}

/// <summary>
/// Showcases the first entry of each tier.
/// </summary>
public class AlchemistStatusEffectsPackage : TalentPackage
{
    public override string ReferenceName => "Secret Recipe";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(SignitureDishTalent),
        typeof(SpookySigilTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(PrimordialTalent),
        typeof(OccultKnowledgeTalent)
    };
    public override Type ShowcaseTalentAType => typeof(SignitureDishTalent);
    public override Type ShowcaseTalentBType => typeof(PrimordialTalent);
}

/// <summary>
/// Showcases the first rare entry and the second epic entry.
/// </summary>
public class AlchemistThrowingWeaponsPackage : TalentPackage
{
    public override string ReferenceName => "Curve Ball";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(CorksTalent),
        typeof(PitcherTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(AceTalent),
        typeof(FlowersTalent)
    };
    public override Type ShowcaseTalentAType => typeof(CorksTalent);
    public override Type ShowcaseTalentBType => typeof(FlowersTalent);

}
