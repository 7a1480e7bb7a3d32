/*
 * Extends ExtraBarrelTalent: Equip keeps the base setup and then sets the character sheet's basic
 * attack colour to shotColor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ReplicatingQuiverTalent : ExtraBarrelTalent
{
    public override string ReferenceName
    {
        get { return "Coral Quiver"; }
    }

    public override string Description
    {
        get { return "Your Basic Attacks fire an additional arrow and your shots are a fabulous <color=#D166D9> pink color</color>" + StringUtility.FormatTextToReferenceStyle("he lives and reigns and conquers the world"); }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    private Color shotColor = new Color(0.91f, 0.58f, 0.93f);

    public override void Equip()
    {
        base.Equip();

        // This overwrites any colour set earlier rather than blending with it.
        runManager.CharacterSheet.BasicAttackColor = shotColor;
    }
}
