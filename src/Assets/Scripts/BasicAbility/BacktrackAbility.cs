/*
 * Cuts the remaining cooldown of every other ability that is currently on cooldown by
 * COOLDOW_REDUCTION seconds when cast. The English description and the localized format string
 * both take that amount from the same constant.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

public class BacktrackAbility : Ability
{
    private const float COOLDOW_REDUCTION = 8f;

    public override string ReferenceName { get => "Backtrack"; }
    public override string Description => "Reduce the remaining cooldown of all other abilities by "+ COOLDOW_REDUCTION+" seconds";
	protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), COOLDOW_REDUCTION.ToString());
    public override int BaseCost => 10;
    public override float BaseCooldown => 60;

    protected override void Cast()
    {
        // Only abilities already on cooldown are collected, so idle abilities are never touched.
        // This ability may be in the list itself, which is why the loop checks for it.
        List<Ability> usedAbilities = runManager.CharacterSheet.AbilityList.Where(a => a.AbilityIsOnCooldown).ToList();

        for (int i = 0; i < usedAbilities.Count; i++)
        {
            if(usedAbilities[i] != this)
			{
                usedAbilities[i].ReduceCooldown(COOLDOW_REDUCTION);
            }
        }
    }
}
