/*
 * Sets HasThistleWhistle on the character sheet when equipped; this class changes nothing else.
 * SCARLET_LANCE_RANGE_INCREASE is used here only to show 30% in the descriptions.
 */
using UnityEngine;

public class ThistleWhistleTalent : Talent
{
    public const float SCARLET_LANCE_RANGE_INCREASE = 0.30f;

    public override string ReferenceName => "Thistle Whistle";
    public override string Description => $"All Lances return to you when hit. Scarlet Lances have {SCARLET_LANCE_RANGE_INCREASE * 100f}% more range and deal double damage when they return";
    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), SCARLET_LANCE_RANGE_INCREASE * 100f);
    }
    
    public override void Equip()
	{
        runManager.CharacterSheet.HasThistleWhistle = true;
    }
}
