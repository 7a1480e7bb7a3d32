/*
 * A sigil variant whose explosions carry no status effect. Instead, each rune it spawns grants a
 * charge to a random ability whenever that rune is struck, through a listener attached after the
 * base class has created and tagged the rune.
 */
using System.Linq;
using UnityEngine;

public class RefreshingSigilTalent : SigilTalent
{
    public override string ReferenceName => "Refreshing Sigil";

    public override string Description	=>	$"Killing {EffectiveEnemyKillRequirement} enemies creates a Mind {GameplayElementsToDisplay()[0].Name} that explodes {ExplosionsPerRune} times dealing {damage} damage " + StringUtility.FormatTextToCalculation($"{abilityPowerRatio} x Ability Power") + " and gives a Charge to a random Potion Ability";

    public override TalentRarity Rarity		=> TalentRarity.Epic;

    protected override int baseEnemyKillRequirement => 15;

    protected override string runePrefabReference => "MindRune";

    protected override string GetLocalizedDescription()
    {
        // Only five arguments are passed, because this text names no status effect.
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillRequirement, GameplayElementsToDisplay()[0].Name, ExplosionsPerRune, damage, abilityPowerRatio);
    }

    public override Bullet SpawnRuneAtLocation(Direction direction, Vector2 location)
    {
        var rune = base.SpawnRuneAtLocation(direction, location);

        if (rune == null)
            return null;

        // This listener belongs to the individual rune and is separate from the combat manager's
        // global strike event that the base class uses.
        rune.OnAttackStruck.AddListener(OnRuneStruck);

        return rune;
	}

    private void OnRuneStruck(Attack attack, Attack striker)
    {
        // The ability list must hold at least one entry, since Random.Range(0, 0) returns 0.
        var abilities = runManager.CharacterSheet.AbilityList.ToList();
        var ability = abilities[Random.Range(0, abilities.Count)];
        ability.AbilitySpecificChargesAddition += 1;
        ability.GainCharges(1);
	}
}
