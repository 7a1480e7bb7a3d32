/*
 * Epic loot collector that drops an Epic Candy carrying an experience amount. The drop is placed
 * through LootManager at the position LootCollectorTalent supplies, with a 0.03 base chance before
 * modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class EpicCollectorTalent : LootCollectorTalent
{
    /// <summary>
    /// Base experience per candy before the run's bonus ratio is applied.
    /// </summary>
    private const int EXPERIENCE_TO_GRANT = 15;

   	public override string LootName
    {
        get
        {
            return "Epic Candy";
        }
    }

    public override float BaseDropChance
    {
        get
        {
            return 0.03f;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Epic Collector";
        }
    }

    protected override string AdditionalInfo
    {
        get
        {
            return "(Epic Candies grant a huge amount of experience)";
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override void DropLoot( Vector3 position )
    {
        // The amount is fixed at drop time: with a ratio of 1.2 the candy carries 15 × 1.2 = 18,
        // and later changes to the ratio don't alter it.
        Manager.Get<LootManager>().AddEpicCandyToLocation( EXPERIENCE_TO_GRANT * runManager.GetExperienceBonusRatio(), position );
    }
}
