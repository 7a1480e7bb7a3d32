/*
 * Raises luck while equipped and removes it on unequip. From InGame onward it flashes the talent
 * each time the player's luck triggers.
 */
using UnityEngine.Events;

public class LuckUpTalent : Talent
{
    public const float LUCK_INCREASE = 0.05f;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "Luck Up";
    public override string Description => "Increases Luck by " + (100.0f * LuckChanceIncrease).ToString() + "% (Luck causes enemies to sometimes drop a Gold Coin)";
    protected override bool canProcMultipleTimesInAFrame => false;

    public virtual float LuckChanceIncrease => LUCK_INCREASE;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * LuckChanceIncrease);
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        if (game_state == GameState.InGame)
        {
            runManager.OnPlayerLucked.AddListener(OnLucked);
        }
    }

    /// <summary>
    /// Named handler registered on OnPlayerLucked; it only forwards to ProcTalent.
    /// </summary>
    public void OnLucked()
    {
        ProcTalent();
    }

    public override void Equip()
    {
        // Defaults to +0.05, shown as 5%; SuperLuckUpTalent doubles it to 0.1, and Unequip
        // subtracts the same virtual value.
        runManager.CharacterSheet.Luck += LuckChanceIncrease;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.Luck -= LuckChanceIncrease;
    }
}
