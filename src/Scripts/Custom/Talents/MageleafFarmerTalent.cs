/*
 * Sets the herb that the shared farmer talent grants to Mageleaf.
 */
using UnityEngine;
using DG.Tweening;

public class MageleafFarmerTalent : FarmerTalent
{
    protected override HerbType targetIngredient => HerbType.Mageleaf;
}
