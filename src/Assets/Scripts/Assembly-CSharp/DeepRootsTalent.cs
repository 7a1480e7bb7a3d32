/// <summary>
/// Listens for every fired attack. For each attack that is both an ability and a bullet, it adds 2
/// to the damage per second survived and 10 to the maximum of that bonus. Each equip registers
/// another listener, so the additions stack per equip.
/// </summary>
public class DeepRootsTalent : Talent
{
	private const int DAMAGE_PER_SECOND = 2;

	private const int MAXIMUM_DAMAGE_TO_ADD = 10;

	public override string ReferenceName => "Deep Roots";

	public override string Description => "Ability Projectiles deal an additional " + 2.ToString() + " Damage for every second they are active (Maximum " + 10.ToString() + " Damage)";

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 2, 10);
	}

	public override void Equip()
	{
		combatManager.OnAttackFired.AddListener(OnAttackFired);
	}

	private void OnAttackFired(Attack attack)
	{
		if (attack.IsAbility && attack is Bullet bullet)
		{
			bullet.DamagePerRangeSecondSurvived += 2f;
			bullet.MaximumDamagePerSecondSurvived += 10;
		}
	}
}
