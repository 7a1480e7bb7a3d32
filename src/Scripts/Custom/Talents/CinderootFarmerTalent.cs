/*
 * Sets the herb that the shared farmer talent grants to Cinderoot.
 */
using UnityEngine;
using DG.Tweening;

public class CinderootFarmerTalent : FarmerTalent
{
    protected override HerbType targetIngredient => HerbType.Cinderoot;
}
