/*
 * Pop-up icon for a talent proc, tinted from the talent, with Mythic icons left white.
 * TargetTalent stays set while the icon is shown so PlayerEventsPanel can match it, and Hide
 * clears it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TalentProcStub : PlayerEventStub
{
	public Image Background;
	
	public Talent TargetTalent;

	protected override float ShowDuration => 1f;

	public void Show(Talent talent)
	{
		TargetTalent = talent;
		
		Icon.sprite = talent.BaseIcon;
		Icon.color = talent.Rarity == TalentRarity.Mythic ? Color.white : talent.TintColor;
		Background.color = talent.TintColor;

		Show();
	}

	protected override void Hide()
	{
		base.Hide();
		
		TargetTalent = null;
	}
}
