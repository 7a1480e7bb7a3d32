/*
 * Reuses HailOfArrowsAbility's behaviour and overrides only the display name, descriptions, cost
 * of 10, cooldown of 22 seconds and a maximum-charges value of -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SnailOfArrowsAbility : HailOfArrowsAbility
{
    public override string ReferenceName { get => "Snail of Arrows"; }
    public override string Description => "Your next " + BaseNumberOfAttacksBuffed + " basic attacks create snails in all 4 directions";
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), BaseNumberOfAttacksBuffed);
	public override int BaseCost => 10;

    public override float BaseCooldown => 22;
    public override int BaseMaxCharges => -1;
}
