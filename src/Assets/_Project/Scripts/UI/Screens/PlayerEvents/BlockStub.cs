/*
 * Pops the event icon each time the run manager reports a player parry.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockStub : PlayerEventStub
{
	protected override void Awake()
	{
		base.Awake();
		
		runManager.OnPlayerParry.AddListener(OnParry);
	}

	private void OnParry(Unit unit)
	{
		Show();
	}
}
