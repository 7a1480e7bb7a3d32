/// <summary>
/// Legendary soulflame talent with four base soulflames; on Equip it runs the base setup and sets
/// HasThirdEye on the character sheet. Its description switches between singular and plural wording
/// based on SoulflameCount and quotes the orbital damage as the laser damage.
/// </summary>
public class ThirdEyeTalent : RegularSoulflamesTalent
{
    public const float PROC_CHANCE = 0.2f;

    // Properties
    public override int BaseSoulflameCount => 4;
    public override string ReferenceName => "Third Eye";
    public override string Description
    {
        get
        {
            var soulflameText = "Create ";

            // Exactly one soulflame uses the singular name; any other count, including zero, uses
            // the number and the plural form.
            if (SoulflameCount == 1)
            {
                soulflameText += "a " + GameplayElementsToDisplay()[0].Name;
			}
            else
            {
                soulflameText += SoulflameCount.ToString() + " " + GameplayElementsToDisplay()[0].PluralName;
            }

            return soulflameText + " every " + TimeBetweenSouflameSpawn.ToString() + " seconds. Whenever a " + GameplayElementsToDisplay()[0].Name + " passes through a lane it has a " + (PROC_CHANCE * 100.0f).ToString() + "% chance to fire a Lazer dealing " + soulflameDamage.ToString() + " damage";
        }
	}
    public override string Enhancement => string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName);

	protected override string GetLocalizedDescription()
	{
        // Counts above one use a separate plural localization key; one or fewer fall through to
        // the base singular text.
        if (SoulflameCount > 1)
        {
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-ThirdEye-DescriptionPlural"), SoulflameCount, GameplayElementsToDisplay()[0].PluralName, TimeBetweenSouflameSpawn, GameplayElementsToDisplay()[0].PluralName, PROC_CHANCE * 100.0f, soulflameDamage);
        }

		return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].Name, TimeBetweenSouflameSpawn, GameplayElementsToDisplay()[0].PluralName, PROC_CHANCE * 100.0f, soulflameDamage);
    }

    private int soulflameDamage
	{
		get
		{
			// Outside a run there is no character sheet, so the text shows 2 damage.
			if(runManager == null)
			{
				return 2;
			}
			return runManager.CharacterSheet.OrbitalDamage;
		}
	}
    public override TalentRarity Rarity => TalentRarity.Legendary;



    // Methods  
    public override void Equip()
    {
        base.Equip();
        runManager.CharacterSheet.HasThirdEye = true;
    }
}
