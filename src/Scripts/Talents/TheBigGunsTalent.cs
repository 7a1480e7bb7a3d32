/*
 * On equip, doubles the character sheet's shots per basic attack.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TheBigGunsTalent : Talent
{
    public override string ReferenceName
    {
        get { return "The Big Guns"; }
    }

    public override string Description
    {
        get { return "Your Basic Attacks fire twice as many shots"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override void Equip()
    {
        // This doubles the current value, so order matters: a +1 from elsewhere before gives
        // (1+1)*2 = 4, while after it gives 1*2+1 = 3.
        runManager.CharacterSheet.ShotsPerBasicAttack *= 2;
    }
}
