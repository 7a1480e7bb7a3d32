/*
 * Pops the event icon each time the run manager reports a player critical hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CriticalStrikeStub : PlayerEventStub
{
	protected override void Awake()
	{
		base.Awake();
		
		runManager.OnPlayerCrit.AddListener(Show);
	}
}
