/// <summary>
/// Legendary talent that raises BonusHelpersFromAbilities by one on Equip. It reports a proc only
/// for SummonAbility or GigantifyAbility uses; other abilities reach ProcTalent with no effect.
/// </summary>
public class SimulacrumTalent : OnAbilityUseTalent
{
	public override string ReferenceName => "Simulacrum";
	public override string Description => "Your summon Abilities summon an additional Helper" + StringUtility.FormatTextToReferenceStyle("Welcome to the desert of the real");
	public override TalentRarity Rarity => TalentRarity.Legendary;




	// Methods
	public override void Equip()
	{
		runManager.CharacterSheet.BonusHelpersFromAbilities++;
	}

	public override void ProcTalent(Ability ability)
	{
		if(ability is SummonAbility || ability is GigantifyAbility)
		{
			base.ProcTalent(ability);
		}
	}
}
