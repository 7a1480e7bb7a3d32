/*
 * Sets HasMysteryEgg on the character sheet when equipped and lists Traps as the gameplay element
 * shown with the description. Nothing in this class clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class MysteryEggTalent : Talent
{
    public override string ReferenceName => "Mystery Egg";
    public override string Description => "Collector Talents can now Activate when Traps Detonate";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();

        toReturn.Add(new TrapsGameplayElement());

        return toReturn;
    }

    public override void Equip()
	{
        runManager.CharacterSheet.HasMysteryEgg = true;
    }
}
