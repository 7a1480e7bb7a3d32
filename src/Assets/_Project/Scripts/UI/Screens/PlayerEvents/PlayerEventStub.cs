/*
 * Base for pop-up icons that react to player events. Show scales the icon from zero to full size
 * over 0.25 s. Once ShowDuration has passed since the last Show, Update shrinks it back to zero
 * over 0.1 s and calls Hide when that tween completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class PlayerEventStub : Stub
{
	public Image Icon;

	protected RunManager runManager;
	
	private Tween showingTween;
	private Tween hidingTween;
	
	private float showStartTime;
	public bool IsShown => Time.time - showStartTime < ShowDuration;

	protected virtual float ShowDuration => 1f;
	
	protected override void Awake()
	{
		base.Awake();
		transform.localScale = Vector3.zero;
		runManager = Manager.Get<RunManager>();
	}

	protected void Show()
	{
		// Resetting the scale to zero and killing both tweens lets a new event replay the pop,
		// even in the middle of an animation.
		transform.localScale = Vector3.zero;

		if (showingTween != null)
		{
			showingTween.Kill();
			showingTween = null;
		}
		
		if (hidingTween != null)
		{
			hidingTween.Kill();
			hidingTween = null;
		}

		showingTween = transform.DOScale(1f, 0.25f);
		showStartTime = Time.time;
	}

	private void Update()
	{
		if (showingTween != null
			&& hidingTween == null
			&& !IsShown)
		{
			showingTween = null;

			hidingTween = transform.DOScale(0f, 0.1f);
			hidingTween.onComplete += Hide;
		}
	}

	protected virtual void Hide()
	{
		hidingTween = null;
	}
}
