/*
 * Grants critical strike chance and critical damage for each active ghost pistol. Whenever a
 * pistol is added or dies, RefreshBuff removes the previous contribution from the character sheet
 * and adds one scaled to the current count. This way the sheet carries only one contribution from
 * this talent at a time.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class BansheeTalent : Talent
{
    private const float CRIT_CHANCE_PER_GHOST_PISTOL = 0.02f;
    private const float CRIT_DAMAGE_PER_GHOST_PISTOL = 0.05f;
    /// <summary>
    /// These hold the last amounts applied to the sheet. RefreshBuff subtracts them before
    /// recomputing.
    /// </summary>
    private float currentCritAdded;
    private float currentCritDamageAdded;
    public override string ReferenceName => "Banshee";
    public override string Description => GetLocalizedDescription();
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), CRIT_CHANCE_PER_GHOST_PISTOL * 100f, CRIT_DAMAGE_PER_GHOST_PISTOL * 100f);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElements = new List<GameplayElement>();
        gameplayElements.Add(new GhostPistolGameplayElement());
        return gameplayElements;
    }

    public override void Equip()
    {
        runManager.OnGhostPistolAdded.AddListener(OnGhostPistolAdded);
        runManager.OnGhostPistolDied.AddListener(OnGhostPistolDied);
    }

    private void OnGhostPistolAdded(Attack ghost_pistol)
    {
        RefreshBuff();
    }

    private void OnGhostPistolDied(Attack ghost_pistol)
    {
        RefreshBuff();
    }

    private void RefreshBuff()
    {
        runManager.CharacterSheet.CriticalStrikeChance -= currentCritAdded;
        runManager.CharacterSheet.CriticalHitDamageMultiplier -= currentCritDamageAdded;

        // Counts the active attacks tagged "GhostPistol" when the event fires. With 3 active
        // pistols the buff is 0.06 crit chance and 0.15 on the crit damage multiplier.
        int numGhostPistols = combatManager.ActiveAttacksByTag["GhostPistol"].Count;
        currentCritAdded = CRIT_CHANCE_PER_GHOST_PISTOL * numGhostPistols;
        currentCritDamageAdded = CRIT_DAMAGE_PER_GHOST_PISTOL * numGhostPistols;

        runManager.CharacterSheet.CriticalStrikeChance += currentCritAdded;
        runManager.CharacterSheet.CriticalHitDamageMultiplier += currentCritDamageAdded;
    }
}
