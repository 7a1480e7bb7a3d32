/*
 * Blocks the first hit each night. Entering NightInProgress makes the player invincible, listens
 * for player damage and attaches a scaled shield effect to the player. The first damage event, or
 * entering PostDay, undoes all three. The buffActive flag makes AddBuff and RemoveBuff return
 * early on repeats, so each runs once per cycle.
 */
using UnityEngine;

public class GlyphOfProtectionTalent : Talent
{
    const string SHIELD_PREFAB_REFERENCE = "GlyphOfProtectionShield";
    private const float SHIELD_SCALE = 1.75f;
    bool buffActive;
    GameObject shieldInstance;
    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Glyph of Protection";

    public override string Description => "The first hit you take each night is blocked";

    public GameObject ShieldPrefab => resourcesManager.GetAbilityPrefab(SHIELD_PREFAB_REFERENCE);
	public override void Equip()
    {
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase phase)
    {
        if (phase == LevelPhase.NightInProgress)
            AddBuff();

        if (phase == LevelPhase.PostDay)
            RemoveBuff();
    }

    public override void Unequip()
    {
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
	}

    private void AddBuff()
    {
        if (buffActive == true)
            return;

        runManager.CharacterSheet.IsInvincible = true;
        runManager.OnPlayerDamageTaken.AddListener(OnPlayerDamageTaken);
        shieldInstance = Object.Instantiate(ShieldPrefab);
        var transform = runManager.PlayerInstance.transform;
        shieldInstance.transform.position = transform.position;
        // The shield is placed at the player before being parented, so it sits on the player. Its
        // scale is then set absolutely to 1.75 after parenting, not multiplied.
        shieldInstance.transform.SetParent(transform);
        shieldInstance.transform.localScale = Vector3.one * SHIELD_SCALE;
        buffActive = true;
    }

    private void RemoveBuff()
    {
        if (buffActive == false)
            return;

        runManager.CharacterSheet.IsInvincible = false;
        runManager.OnPlayerDamageTaken.RemoveListener(OnPlayerDamageTaken);
        Object.Destroy(shieldInstance);
        buffActive = false;
    }

    private void OnPlayerDamageTaken()
    {
        // Removing the buff here also drops this listener, so only the first hit after the shield
        // appears is handled.
        RemoveBuff();
    }
}
