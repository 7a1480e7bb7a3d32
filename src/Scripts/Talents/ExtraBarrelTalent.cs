/*
 * Adds one bullet to every basic attack by raising the character sheet's shots per basic attack
 * once, at equip time. The change goes through AddShotsPerBasicAttack instead of setting the
 * count, so it adds to whatever the count already is.
 */
using UnityEngine;

public class ExtraBarrelTalent : Talent
{
    #region Private Constants

    private const int EXTRA_BULLETS = 1;

    #endregion

    #region Display Fields

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Extra Barrel";
        }
    }

    public override string Description
    {
        get
        {
            return "Basic Attacks fire an additional bullet";
        }
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        runManager.CharacterSheet.AddShotsPerBasicAttack(EXTRA_BULLETS);
    }

    public override void Unequip()
    {

    }
    #endregion
}
