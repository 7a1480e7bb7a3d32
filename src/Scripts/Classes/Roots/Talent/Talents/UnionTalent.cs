/*
 * A Soulflame-spawning talent with a base count of two. After the base spawning setup, equip
 * doubles the character sheet's orbital damage and sets its Union flag. The singular and plural
 * description forms follow SoulflameCount.
 */
using UnityEngine;

public class UnionTalent : RegularSoulflamesTalent
{
	public override int BaseSoulflameCount => 2;

	public override string ReferenceName => "Union";

	public override string Description
	{
        get
        {
            string str = "Create ";
            if (this.SoulflameCount == 1)
                str = str + "a " + this.GameplayElementsToDisplay()[0].Name;
            else
                str = str + this.SoulflameCount.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName;
            return str + " every " + this.TimeBetweenSouflameSpawn.ToString() + " seconds. The damage of your " + this.GameplayElementsToDisplay()[0].PluralName + " is doubled";
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);
        }
    }

    protected override string GetLocalizedDescription()
    {
        // A count of 1 or less takes the singular base text; above 1, the plural key gets the
        // count first, as in 3 Soulflames every so many seconds.
        if (!(this.SoulflameCount > 1))
            return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name, this.TimeBetweenSouflameSpawn, this.GameplayElementsToDisplay()[0].PluralName);
        return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Union-DescriptionPlural"), this.SoulflameCount, this.GameplayElementsToDisplay()[0].PluralName, this.TimeBetweenSouflameSpawn, this.GameplayElementsToDisplay()[0].PluralName);
    }

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override void Equip()
	{
		base.Equip();
		// Multiplies rather than adds, so an OrbitalDamage of 5 becomes 10.
		runManager.CharacterSheet.OrbitalDamage *= 2;
		runManager.CharacterSheet.HasUnion = true;
	}
}
