/*
 * Defines a Mythic-rarity talent with fixed name and description text, and its Equip has an empty
 * body, so equipping it changes nothing in the run.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ExampleMythicTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Example Mythic Talent";
        }
    }

    public override string Description
    {
        get
        {
            return "This is just an example";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Mythic;
        }
    }

    public override void Equip()
    {
        
    }
}
