/*
 * Adds to raw parry chance while equipped and subtracts it on unequip. In game, with showProc
 * true, each player parry flashes the talent. The rare variant sets the chance to 0.04 and turns
 * the flash off.
 */
using UnityEngine.Events;

public class ParryUpTalent : Talent
{
    public const float PARRY_CHANCE_UP = 0.02f;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "Parry Up";
    public override string Description => "Increases your chance to parry an enemy attack by " + (100.0f * ParryChanceUpIncrease).ToString() + "% (Parrying stops an enemy attack and knocks them back)";
    protected override bool canProcMultipleTimesInAFrame => false;

    public virtual float ParryChanceUpIncrease => PARRY_CHANCE_UP;
    protected virtual bool showProc => true;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * ParryChanceUpIncrease);
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        // Subscribes only during InGame initialisation, so parries can proc the talent only after
        // that state has been entered.
        if (game_state == GameState.InGame && showProc)
        {
            runManager.OnPlayerParry.AddListener(OnParry);
        }
    }

    public override void Equip()
    {
        runManager.CharacterSheet.RawParryChance += ParryChanceUpIncrease;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.RawParryChance -= ParryChanceUpIncrease;
    }

    /// <summary>
    /// Discards the parried unit and forwards to ProcTalent.
    /// </summary>
    void OnParry(Unit parried_unit)
    {
        ProcTalent();
    }
}
