/*
 * Speeds up both reloading and attacking each time the spree procs, until the night completes.
 * Each proc cuts 10% from the current reload time and the current time between attacks, adding the
 * cut amounts to running totals. OnNightComplete adds exactly those totals back and zeroes them.
 */
using UnityEngine;

public class RecklessSpreeTalent : SpreeTalent
{
    #region Private Constants

    private const float ATTACK_SPEED_AND_RELOAD_SPEED_TO_ADD = .1f;

    #endregion

    #region Private Fields

    private float timeBetweenAttacksRemoved;
    private float reloadTimeRemoved;

    #endregion

    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Reckless Spree";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you enter a shop, you gain " + ATTACK_SPEED_AND_RELOAD_SPEED_TO_ADD * 100f + "% Reload Speed and Attack Speed until the end of the next Night";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ATTACK_SPEED_AND_RELOAD_SPEED_TO_ADD * 100f);
    }
    #endregion

    #region Public Methods

    public override void Equip()
    {
        base.Equip();

        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The cut is a share of the current value, so repeated procs shrink: a 2.0 reload becomes
        // 1.8, then 1.62, and 0.38 is restored at night end.
        float reloadTimeRemovedSingle = runManager.CharacterSheet.ReloadTime * ATTACK_SPEED_AND_RELOAD_SPEED_TO_ADD;

        runManager.CharacterSheet.ReloadTime -= reloadTimeRemovedSingle;
        reloadTimeRemoved += reloadTimeRemovedSingle;

        // Time between attacks is cut the same way, separately from the reload cut.
        float timeBetweenAttacksRemovedSingle = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_AND_RELOAD_SPEED_TO_ADD;

        runManager.CharacterSheet.TimeBetweenAttacks -= timeBetweenAttacksRemovedSingle;
        timeBetweenAttacksRemoved += timeBetweenAttacksRemovedSingle;
    }
    #endregion

    #region Private Methods

    private void OnNightComplete()
    {
        runManager.CharacterSheet.ReloadTime += reloadTimeRemoved;
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
        reloadTimeRemoved = 0f;
        timeBetweenAttacksRemoved = 0f;
    }

    #endregion
}
