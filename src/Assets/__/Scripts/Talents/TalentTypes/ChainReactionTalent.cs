/*
 * Rare talent that, on equip, counts how many of its tree Connections are already purchased. It
 * then calls GainExperience once per purchased connection, passing the run's
 * ExperienceForNextLevelUp each time. Its icon is loaded under a fixed resource name.
 */
using UnityEngine;

public class ChainReactionTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Chain Reaction";
        }
    }

    public override Sprite DisplayIcon
    {
        get
        {
            return resourcesManager.GetTalentIcon( "ChainReactionArchivist" );
        }
    }

    public override string Description
    {
        get
        {
            return "Level Up once for every learned Talent Connected to this one";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override void Equip()
    {
        int purchasedConnections = 0;
        for ( int i = 0; i < Connections.Count; i++ )
        {
            if ( Connections[i].Purchased )
            {
                purchasedConnections++;
            }
        }

        // With 5 connections of which 3 are purchased, this makes 3 calls; with none purchased it
        // does nothing.
        for ( int i = 0; i < purchasedConnections; i++ )
        {
            runManager.GainExperience( runManager.ExperienceForNextLevelUp );
        }
    }
}
