/// <summary>
/// Legendary talent that may grant Attack Damage on Elite kills for the rest of the Night. Each
/// proc adds ATTACK_DAMAGE to the character sheet and also to the attackDamageAdded tally.
/// OnNightComplete subtracts that tally and clears it.
/// </summary>
public class BruteTalent : OnEliteKilledTalent
{
    private const int ATTACK_DAMAGE = 1;
    private int attackDamageAdded;

    public override string ReferenceName => "Brute";
    public override string Description => "Whenever you kill an Elite enemy you have a " + (100.0f * procChance).ToString() + "% chance gain " + ATTACK_DAMAGE.ToString() + " Attack Damage until the end of the Night";
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatGulfChallenge);
    public override TalentRarity Rarity => TalentRarity.Legendary;
    protected override float procChance => 0.5f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100.0f * procChance, ATTACK_DAMAGE);
	}



    public override void ProcTalent()
    {
		base.ProcTalent();

		runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE;
		attackDamageAdded += ATTACK_DAMAGE;
    }

	protected override void OnNightComplete()
	{
		base.OnNightComplete();
		// Removing the tally, not a fixed amount, undoes every proc of the Night; three procs mean
		// 3 is removed here.
		runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
		attackDamageAdded = 0;
	}
}
