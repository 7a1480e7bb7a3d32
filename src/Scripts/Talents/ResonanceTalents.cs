/*
 * Declares six talent packages. Five of them pair two rare talents with one epic talent and
 * override AbilityTypes with a single ability type. CriticallyAcclaimedPackage has two epic
 * talents and no AbilityTypes override. Two of these packages put an ability type in a showcase
 * slot, so the slots are not limited to talents. Each list property builds a fresh list on every
 * access.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Grants BlastCannonAbility as its one ability and showcases the first rare talent and the only
/// epic talent.
/// </summary>
public class ChargesPackage : TalentPackage
{
    public override string ReferenceName => "Charged Up";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(PowerCableTalent),
        typeof(BolsteredWeaponTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(BatteryPackTalent)
    };
    public override List<Type> AbilityTypes => new List<Type>() { typeof(BlastCannonAbility) };
    public override Type ShowcaseTalentAType => typeof(PowerCableTalent);
    public override Type ShowcaseTalentBType => typeof(BatteryPackTalent);

}

/// <summary>
/// Declares no ability type of its own, so AbilityTypes is whatever TalentPackage provides. It
/// showcases the first rare talent and the first epic talent.
/// </summary>
public class CriticallyAcclaimedPackage : TalentPackage
{
    public override string ReferenceName => "Critically Acclaimed";
    public override List<Type> RareTalentTypes => new List<Type>
    {
         typeof(CloverCollectorTalent),
        typeof(BinocularsTalent),
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(PerfectionistTalent),
        typeof(ColdStreakTalent)
    };
    public override Type ShowcaseTalentAType => typeof(CloverCollectorTalent);
    public override Type ShowcaseTalentBType => typeof(PerfectionistTalent);

}

/// <summary>
/// Showcase slot B holds RocketManAbility, the package's ability type, rather than a talent; slot A
/// is the first rare talent.
/// </summary>
public class HomingMissilesTalentPackage : TalentPackage
{
    public override string ReferenceName => "Military Grade";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(VortechBountyTalent),
        typeof(StrategiseTalent)
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(ScorchedEarthTalent)
    };
    public override List<Type> AbilityTypes => new List<Type>() { typeof(RocketManAbility) };
    public override Type ShowcaseTalentAType => typeof(VortechBountyTalent);
    public override Type ShowcaseTalentBType => typeof(RocketManAbility);

}

/// <summary>
/// Slot A holds the ability type VortechTurretAbility and slot B the only epic talent.
/// </summary>
public class InventionsTalentPackage : TalentPackage
{
    public override string ReferenceName => "Gadgeteer";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(ButtermintCollectorTalent),
        typeof(MechSuitTalent),
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(ConservationTalent),
    };
    public override List<Type> AbilityTypes => new List<Type>() { typeof(VortechTurretAbility) };
    public override Type ShowcaseTalentAType => typeof(VortechTurretAbility);
    public override Type ShowcaseTalentBType => typeof(ConservationTalent);

}

/// <summary>
/// Grants VortechMorphRayAbility alongside its talents and showcases the first rare talent and the
/// only epic talent.
/// </summary>
public class LootPackage : TalentPackage
{
    public override string ReferenceName => "Ooh Shinies";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(ColaBottleCollectorTalent),
        typeof(VortechResearchTalent),
    };
    public override List<Type> EpicTalentTypes => new List<Type>
    {
        typeof(DuplicationHackTalent),
    };
    public override List<Type> AbilityTypes => new List<Type>() { typeof(VortechMorphRayAbility) };
    public override Type ShowcaseTalentAType => typeof(ColaBottleCollectorTalent);
    public override Type ShowcaseTalentBType => typeof(DuplicationHackTalent);

}

/// <summary>
/// Unlike the other packages in this file, slot A shows the epic TyphoonTalent and slot B shows a
/// rare talent.
/// </summary>
public class OrbitalPackage : TalentPackage
{
    public override string ReferenceName => "Orbit By Bit";
    public override List<Type> RareTalentTypes => new List<Type>
    {
        typeof(GustQuiverTalent),
        typeof(VortechArmamentsTalent),
    };
    public override List<Type> EpicTalentTypes => new List<Type>()
    {
        typeof(TyphoonTalent),
    };
    public override List<Type> AbilityTypes => new List<Type>() { typeof(MaelstromAbility) };
    public override Type ShowcaseTalentAType => typeof(TyphoonTalent);
    public override Type ShowcaseTalentBType => typeof(GustQuiverTalent);

}
