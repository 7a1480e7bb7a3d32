/*
 * Uses the base PlayerEventStub behaviour as is, with no event subscription of its own.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LifestealStub : PlayerEventStub
{
	protected override void Awake()
	{
		base.Awake();
	}
}
