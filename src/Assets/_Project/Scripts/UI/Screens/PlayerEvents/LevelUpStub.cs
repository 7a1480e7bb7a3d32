/*
 * Pops the event icon each time the run manager reports a player level-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelUpStub : PlayerEventStub
{
	protected override void Awake()
	{
		base.Awake();
		
		runManager.OnPlayerLevelUp.AddListener(Show);
	}
}
