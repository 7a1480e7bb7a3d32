/*
 * After the portal transition, waits for the next Countdown phase. It then raises the combo count
 * to the last kill combo level boundary and unsubscribes, so it acts only once.
 */
using System.Linq;

public class PrestigiousPortalTalent : PortalTalent
{
	public override string ReferenceName => "Prestigious Portal";

	public override string BonusDescription => "You start the next Night with a Truly Talented combo";

	public override void Equip()
	{
		base.Equip();
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		if (level_phase != LevelPhase.Countdown)
		{
			return;
		}
		// LastOrDefault gives 0 for an empty boundary list, and the loop then does not run.
		int targetComboCount = PlayerClass.KillComboLevelBoundaries.LastOrDefault();
		while (runManager.GetCurrentComboCount() < targetComboCount)
		{
			runManager.IncrementComboCount();
		}
		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
	}
}
