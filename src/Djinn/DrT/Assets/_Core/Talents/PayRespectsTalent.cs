/*
 * Spawns a gravestone in a random direction whenever a night completes. Once the current night
 * reaches NIGHT_REQUIRED, a second one spawns in the same direction. The gravestone gameplay
 * element is listed for display.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayRespectsTalent : Talent
{
	private const int NIGHT_REQUIRED = 10;
	public override TalentRarity Rarity => TalentRarity.Rare;
	public override string ReferenceName => "Pay Respects";

	public override string Description => "Spawn a Gravestone at the end of each Night. After Night " + NIGHT_REQUIRED.ToString() + ", you spawn an extra one.";

	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> gameplayElements = new List<GameplayElement>();
		gameplayElements.Add(new GravestonesGameplayElement());
		return gameplayElements;
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), NIGHT_REQUIRED);
	}

	public override void Equip()
	{
		levelManager.OnNightComplete.AddListener(OnNightComplete);
	}

	private void OnNightComplete()
	{
		Direction direction = InputManager.GetRandomDirection();
		SummonerClass.SpawnGravestoneRandomlyInDirection(direction);
		// Uses >=, so night 10 itself already gets two gravestones.
		if(levelManager.CurrentNight >= NIGHT_REQUIRED)
			SummonerClass.SpawnGravestoneRandomlyInDirection(direction);
	}
}
