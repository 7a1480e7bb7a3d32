/*
 * Activating this hex sets the HasRitual flag on tg. RITUAL_DELAY, which is 4, fills only the
 * description's placeholder here.
 */
using DG.Tweening;
using UnityEngine;
public class RitualHex : Hex
{
    public const float RITUAL_DELAY = 4f;
    public override string Description => string.Format(base.Description, RITUAL_DELAY);

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string RepresentativeTalentIcon => "TheAltar";

    public override void Activate()
    {
        base.Activate();

        tg.HasRitual = true;
    }
}
