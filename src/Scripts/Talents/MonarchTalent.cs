/// <summary>
/// Legendary talent that, on Elite kills with procChance 0.5, adds HELPER_DAMAGE to both
/// BonusDamageOnAbilityHelpers and AttackDamage and keeps the total in helperDamageAdded.
/// OnNightComplete subtracts that total from both stats and resets it, so the gain lasts until the
/// Night ends.
/// </summary>
public class MonarchTalent : OnEliteKilledTalent
{
	private const int HELPER_DAMAGE = 1;
	private int helperDamageAdded;

    public override string ReferenceName => "Monarch";
    public override string Description => "Whenever you kill an Elite enemy you have a " + (100.0f * procChance).ToString() + "% chance to gain " + HELPER_DAMAGE.ToString() + " Helper Damage until the end of the Night";
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatQueenChallenge);
	public override TalentRarity Rarity => TalentRarity.Legendary;
	protected override float procChance => 0.5f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100.0f * procChance, HELPER_DAMAGE);
	}

	public override void ProcTalent()
	{
		base.ProcTalent();

		runManager.CharacterSheet.BonusDamageOnAbilityHelpers += HELPER_DAMAGE;
		runManager.CharacterSheet.AttackDamage += HELPER_DAMAGE;
		// One tally serves both stats because each proc adds the same amount to each; after two
		// procs, 2 is removed from each at Night end.
		helperDamageAdded += HELPER_DAMAGE;
	}

	protected override void OnNightComplete()
	{
		base.OnNightComplete();
		runManager.CharacterSheet.BonusDamageOnAbilityHelpers -= helperDamageAdded;
		runManager.CharacterSheet.AttackDamage -= helperDamageAdded;
		helperDamageAdded = 0;
	}
}
