/*
 * Plays combat sounds for fired and landed attacks. The clip path is "Combat/" + the attack's
 * reference + "Fired" or "Hit", with "Combat/BackupFired" or "Combat/BackupHit" passed as the
 * fallback path. Silent attacks play nothing, and attacks without a reference log a warning
 * instead. Listeners are attached only when a run manager exists.
 */
using UnityEngine;

public class ProjectileAudioHandler : AudioHandler
{
    private CombatManager combatManager;
    private RunManager runManager;

    public const string ATTACK_FIRED_REFERENCE = "Fired";
    public const string ATTACK_HIT_REFERENCE = "Hit";
    public const string COMBAT_AUDIO_FOLDER_PATH = "Combat/";
    public const string BACKUP_SOUND = "Backup";
    private const float TIME_BETWEEN_SOULFLAME_SOUNDS = 0.35f;
    private const float SOULFLAME_VOLUME = 0.65f;

    private float lastSoulflameSound;

    public override void Enable()
    {
        combatManager = Manager.Get<CombatManager>();
        runManager = Manager.Get<RunManager>();

        if(runManager == null) return;

        combatManager.OnAttackFired.AddListener(OnAttackFired);
        combatManager.OnAttackHit.AddListener(OnAttackHit);
    }
    public override void Disable()
    {
        if(runManager == null) return;

        combatManager.OnAttackFired.RemoveListener(OnAttackFired);
        combatManager.OnAttackHit.RemoveListener(OnAttackHit);
    }
    public void OnAttackFired(Attack attack)
    {
        if(attack.IsSilent) return;

        if(attack.Reference == null)
        {
            Debug.LogWarning("Attack has no reference: " + attack.name);
            return;
        }

        // Soulflame attacks are limited to one fired sound per 0.35 s, at 0.65 volume, and skip
        // the volume rules below.
        if(attack.Tags.Contains("Soulflame"))
        {
            if(Time.time - lastSoulflameSound > TIME_BETWEEN_SOULFLAME_SOUNDS)
            {
                audioManager.PlaySoundEffect(COMBAT_AUDIO_FOLDER_PATH + attack.Reference + ATTACK_FIRED_REFERENCE, SOULFLAME_VOLUME, PitchLevel.Medium, COMBAT_AUDIO_FOLDER_PATH + BACKUP_SOUND + "Fired");
                lastSoulflameSound = Time.time;
            }
            return;
        }

        // Otherwise we play the attack fired sound
        if(attack.Reference.Contains("Attack"))
        {
            // Wizard and summoner attacks start at half volume, then scale by the character
            // sheet's multiplier: 0.5 with a sheet value of 0.8 gives 0.4.
            float volumeMultiplier = 1f;
            if(runManager.CharacterClass is WizardClass) volumeMultiplier = 0.5f;
            if(runManager.CharacterClass is SummonerClass) volumeMultiplier = 0.5f;
            volumeMultiplier *= runManager.CharacterSheet.BasicAttackVolumeMultiplier;

            // Played at a random pitch. References without "Attack" go to the else branch, at full
            // volume and fixed Medium pitch.
            audioManager.PlaySoundEffectAtRandomPitch(COMBAT_AUDIO_FOLDER_PATH + attack.Reference + ATTACK_FIRED_REFERENCE, volumeMultiplier, COMBAT_AUDIO_FOLDER_PATH + BACKUP_SOUND + "Fired");
        }
        else audioManager.PlaySoundEffect(COMBAT_AUDIO_FOLDER_PATH + attack.Reference + ATTACK_FIRED_REFERENCE, 1f, PitchLevel.Medium, COMBAT_AUDIO_FOLDER_PATH + BACKUP_SOUND + "Fired");
    }
    public void OnAttackHit(Attack attack)
    {
        // A hit is skipped when the attack is silent or its most recent hit is flagged silent.
        if(attack.IsSilent || attack.MostRecentHitIsSilent) return;

        if(attack.Reference == null)
        {
            Debug.LogWarning("Attack has no reference: " + attack.name);
            return;
        }

        // Otherwise we play the attack hit sound
        audioManager.PlaySoundEffectAtRandomPitch(COMBAT_AUDIO_FOLDER_PATH + attack.Reference + ATTACK_HIT_REFERENCE, 1f, COMBAT_AUDIO_FOLDER_PATH + BACKUP_SOUND + "Hit");
    }
}
