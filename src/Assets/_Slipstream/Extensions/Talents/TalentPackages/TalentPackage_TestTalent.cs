/*
 * Test package with one rare talent; its subclasses change only ReferenceName, so they inherit its
 * lists and showcases.
 */
using System;

public class TestTalentPackage0 : TalentPackage
{
    public override string ReferenceName => "Test Package 0";
    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(EnchantedWeaponTalent)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(EnchantedWeaponTalent);
    public override Type ShowcaseTalentBType => typeof(FaultyShrinkRayAbility);
}
/// <summary>
/// LocalisationReference drops 'Package' and 'Talent', so this key part is 'Test1', distinct from
/// the base's 'Test0'.
/// </summary>
public class TestTalentPackage1 : TestTalentPackage0
{
    public override string ReferenceName => "Test Package 1";
}
public class TestTalentPackage2 : TestTalentPackage0
{
    public override string ReferenceName => "Test Package 2";
}
public class TestTalentPackage3 : TestTalentPackage0
{
    public override string ReferenceName => "Test Package 3";
}
