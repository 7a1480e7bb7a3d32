/*
 * Adds 0.1 to the character sheet's ability crit chance on Equip and makes sure that stat is among
 * the class's primary stats. It also calls ProcTalent on every player ability crit once the game
 * reaches InGame. The description quotes the sheet's crit damage multiplier, or 2 when no
 * runManager is set.
 */
using TMPro;

public class GemmedGloveTalent : Talent
{
    public const float ABILITY_CRIT_CHANCE_INCREASE = 0.1f;
    private const float BASE_CRITICAL_DAMAGE_MULTIPLIER = 2f;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Gemmed Glove";

    public override string Description => "Gives your abilities an additional " + 10f + "% chance to crit (dealing " + (runManager == null ? BASE_CRITICAL_DAMAGE_MULTIPLIER : runManager.CharacterSheet.CriticalHitDamageMultiplier) + "x damage)";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 10f, runManager == null ? BASE_CRITICAL_DAMAGE_MULTIPLIER : runManager.CharacterSheet.CriticalHitDamageMultiplier);
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        // The crit listener is attached during InGame initialisation, not in Equip or Unequip.
        if (game_state == GameState.InGame)
        {
            runManager.OnPlayerAbilityCrit.AddListener(ProcTalent);
        }
    }

    public override void Equip()
    {
        runManager.CharacterSheet.AbilityCriticalStrikeChance += ABILITY_CRIT_CHANCE_INCREASE;
        // The Contains check stops AddPrimaryStat from listing the stat a second time when it is
        // already a primary stat.
        if (!runManager.CharacterClass.PrimaryStats.Contains(CombatStat.AbilityCriticalStrikeChance))
        {
            runManager.CharacterClass.AddPrimaryStat(CombatStat.AbilityCriticalStrikeChance);
        }
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.AbilityCriticalStrikeChance -= ABILITY_CRIT_CHANCE_INCREASE;
    }
}
