/// <summary>
/// Base class for portal talents, with Portal rarity and no icon. Equip fetches the transition
/// manager when it is first needed, begins the transition and blocks talent purchasing. Once the
/// transition calls back, the talent structure is regenerated at 0.1 s. At 0.35 s the transition
/// progresses, purchasing is allowed again, and OnArrivedAtNewTalentTree runs. The localized
/// description is the shared portal text followed by the subclass suffix.
/// </summary>
public abstract class PortalTalent : Talent
{
	private TransitionManager transitionManager;

	public abstract string BonusDescription { get; }

	public override TalentRarity Rarity => TalentRarity.Portal;

	public override string Description => "Teleport to a new Talent Tree, leaving this one behind \n\n" + BonusDescription;

	protected override string GetLocalizedDescription()
	{
		return Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Portal-Description") + "\n\n" + GetSuffix();
	}

	protected override bool SuffixActive()
	{
		return true;
	}

	public override bool HasIcon => false;

	public override void Equip()
	{
		if (transitionManager == null)
		{
			transitionManager = Manager.Get<TransitionManager>();
		}
		transitionManager.BeginOrProgressTransition(OnTransitionBegun);
		talentManager.ForceDisallowTalentPurchasing = true;
	}

	private void OnTransitionBegun()
	{
		qn.AddTimedEvent(0.1f).OnTimedEventEnded.AddListener(delegate
		{
			talentManager.RegenerateCurrentTalentStructure();
		});
		qn.AddTimedEvent(0.35f).OnTimedEventEnded.AddListener(delegate
		{
			transitionManager.BeginOrProgressTransition();
			talentManager.ForceDisallowTalentPurchasing = false;
			OnArrivedAtNewTalentTree();
		});
	}

	protected virtual void OnArrivedAtNewTalentTree()
	{
	}
}
