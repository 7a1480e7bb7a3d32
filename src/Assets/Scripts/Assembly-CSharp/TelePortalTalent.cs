/*
 * When entering the game, queues a reroll of itself after 0.1 s if the run has no legendary types.
 * On arriving at the new tree, it purchases the legendary talent nearest to its own position,
 * takes its cost back off the points spent, and focuses that talent 0.35 s later.
 */
using System.Linq;
using UnityEngine;

public class TelePortalTalent : PortalTalent
{
	public override string ReferenceName => "Tele Portal";

	public override string BonusDescription => "You immediately teleport to the nearest Legendary Talent on the new tree";

	protected override void InitialiseForGameState(GameState game_state)
	{
		base.InitialiseForGameState(game_state);
		if (game_state != GameState.InGame)
		{
			return;
		}
		if (runManager.CharacterClass.RunData.LegendaryTypes.Count <= 0)
		{
			qn.AddTimedEvent(0.1f).OnTimedEventEnded.AddListener(OnRerollEventEnded);
		}
	}

	private void OnRerollEventEnded(TimedEvent timed_event)
	{
		RerollTalent("");
	}

	protected override void OnArrivedAtNewTalentTree()
	{
		base.OnArrivedAtNewTalentTree();
		Talent randomTalent = GetRandomTalent();
		if (randomTalent != null)
		{
			talentManager.PurchaseTalent(randomTalent);
			runManager.TalentPointsSpent -= randomTalent.Cost;
			qn.AddTimedEvent(0.35f).OnTimedEventEnded.AddListener(delegate
			{
				randomTalent.TryFocus(-1f, forced: true, move_instantly: true);
			});
		}
	}

	public Talent GetRandomTalent()
	{
		// Sorted by 2D distance; with no legendary talents this returns null and the purchase is
		// skipped.
		return (from t in talentManager.GetAllTalentsOfRarity(TalentRarity.Legendary)
			orderby Vector2.Distance(Position, t.Position)
			select t).FirstOrDefault();
	}
}
