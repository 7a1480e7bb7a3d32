/// <summary>
/// After the portal transition, listens for ability use. On each use, a Random.value of at most 0.5
/// recasts the ability after 0.35 seconds plus or minus 0.25 seconds, so between 0.1 and 0.6
/// seconds. The recast pays no cost and applies no cooldown.
/// </summary>
public class EchoingPortalTalent : PortalTalent
{
	private const float ADDITIONAL_CAST_PROBABILITY = 0.5f;

	public const float AVERAGE_CAST_DELAY = 0.35f;

	public const float CAST_DELAY_VARIANCE = 0.25f;

	public override string ReferenceName => "Echoing Portal";

	public override string BonusDescription => "Your Abilities have a " + 50f.ToString() + "% chance to cast an additional time after a short delay";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 50f);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.OnAbilityUsed.AddListener(ProcTalent);
	}

	public void ProcTalent(Ability ability)
	{
		if (!(UnityEngine.Random.value > 0.5f))
		{
			float time = 0.35f + UnityEngine.Random.Range(-0.25f, 0.25f);
			qn.AddTimedEvent(time).OnTimedEventEnded.AddListener(delegate
			{
				ability.Activate(from_talent: true, pay_cost: false, put_on_cooldown: false);
				ProcTalent();
			});
		}
	}
}
