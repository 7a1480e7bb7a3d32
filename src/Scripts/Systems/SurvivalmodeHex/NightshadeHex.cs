/*
 * Legendary hex that doubles tg's EnemyDamageBonusRatio each time it is activated.
 */
using UnityEngine;
using UnityEngine.Events;

public class NightshadeHex : Hex
{
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string RepresentativeTalentIcon => "SecretIngredient";

    public override void Activate()
    {
        base.Activate();
        tg.EnemyDamageBonusRatio *= 2;
    }
}
