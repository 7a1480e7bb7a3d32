/*
 * Maps player combat events to sound effects during a run. Enable resolves the managers, caches
 * the player unit and whether the current challenge is a business-simulator challenge, and
 * subscribes to run, level, combat and player events. Most handlers play a fixed clip at Medium
 * pitch or a randomly pitched one. Reload sounds are timed from the character's reload time. After
 * the player's death, parry events play fading damage sounds instead of a block sound.
 */
using UnityEngine;

public class PlayerUnitCombatAudioHandler : AudioHandler
{
    private RunManager runManager;
    private LevelManager levelManager;
    private PlayerUnit playerUnit;
    private GameSequenceManager sequenceManager;
    private GameEventsManager eventsManager;
    private CombatManager combatManager;

    /// <summary>
    /// Set once in Enable; while true, level-ups play the ability-used clip instead of the level-up
    /// clip.
    /// </summary>
    private bool isBusinessSimulatorChallenge;

    public const string ENEMY_SLAIN_AUDIO_PATH = "Combat/EnemySlain";
    public const string HELPER_PETTED_AUDIO_PATH = "Combat/HelperPetted";
    public const string PLAYER_TAKE_DAMAGE_AUDIO_PATH = "Combat/PlayerTakeDamage";
    public const string PLAYER_LEVEL_UP_AUDIO_PATH = "Combat/PlayerLevelUp";
    public const string PLAYER_CRIT_AUDIO_PATH = "Combat/PlayerCrit";
    public const string PLAYER_HEALED_AUDIO_PATH = "Combat/PlayerHealed";
    public const string PLAYER_BLOCK_AUDIO_PATH = "Combat/PlayerBlock";
    public const string PLAYER_DIED_AUDIO_PATH = "Combat/PlayerDied";
    public const string ABILITY_USED_AUDIO_PATH = "Combat/AbilityUsed";
    public const string ULTIMATE_ABILITY_USED_AUDIO_PATH = "Combat/UltimateAbilityUsed";
    public const string RELOAD_AUDIO_PATH = "Combat/Reload";
    public const string RELOAD_FAST_AUDIO_PATH = "Combat/ReloadFast";
    public const string DAY_COMPLETE_PATH = "Events/DayComplete";

    /// <summary>
    /// With the next field, spaces the post-death damage sounds: the time of the last one and the
    /// random gap of 0.1 to 0.25 s needed before the next. The gap starts at 0, so the first one
    /// can play at once.
    /// </summary>
    private float lastDamageSoundPlayed;
    private float nextTimeBetweenDamageSounds;

    public override void Enable()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        sequenceManager = Manager.Get<GameSequenceManager>();
        eventsManager = Manager.Get<GameEventsManager>();
        combatManager = Manager.Get<CombatManager>();

        if(runManager == null) return;

        // Cached at Enable; OnPlayerBlock reads its Dead flag.
        playerUnit = runManager.PlayerInstance;

        levelManager.OnEnemyKilled.AddListener(OnEnemySlain);

        runManager.OnPlayerDamageTaken.AddListener(OnPlayerDamageTaken);
        runManager.OnPlayerLevelUp.AddListener(OnPlayerLevelUp);
        runManager.OnPlayerCrit.AddListener(OnPlayerCrit);
        runManager.OnPlayerHealed.AddListener(OnPlayerHealed);
        runManager.OnPlayerParry.AddListener(OnPlayerBlock);
        runManager.OnPlayerDied.AddListener(OnPlayerDied);

        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
        runManager.PlayerInstance.OnReloadStarted.AddListener(OnReloadStarted);

        combatManager.OnHelperPetted.AddListener(OnHelperPetted);

        var challenge = Manager.Get<ChallengeManager>().CurrentChallenge;
        // True only when a current challenge exists and is a BusinessSimulatorChallenge.
        isBusinessSimulatorChallenge = challenge != null && challenge is BusinessSimulatorChallenge;
    }
    public override void Disable()
    {
        if(runManager == null) return;

        levelManager.OnEnemyKilled.RemoveListener(OnEnemySlain);

        runManager.OnPlayerDamageTaken.RemoveListener(OnPlayerDamageTaken);
        runManager.OnPlayerLevelUp.RemoveListener(OnPlayerLevelUp);

        runManager.OnPlayerCrit.RemoveListener(OnPlayerCrit);
        runManager.OnPlayerHealed.RemoveListener(OnPlayerHealed);

        runManager.OnPlayerParry.RemoveListener(OnPlayerBlock);

        runManager.OnPlayerDied.RemoveListener(OnPlayerDied);

        runManager.OnAbilityUsed.RemoveListener(OnAbilityUsed);
        runManager.PlayerInstance.OnReloadStarted.RemoveListener(OnReloadStarted);
    }
    private void OnHelperPetted(Helper helper)
    {
        audioManager.PlaySoundEffectAtRandomPitch(HELPER_PETTED_AUDIO_PATH, 1.5f);
    }
    private void OnEnemySlain(Unit unit)
    {
        audioManager.PlaySoundEffectAtRandomPitch(ENEMY_SLAIN_AUDIO_PATH, 1f);
    }
    private void OnAbilityUsed(Ability ability)
    {
        if(ability.IsUltimateAbility)
        {
            audioManager.PlaySoundEffect(ULTIMATE_ABILITY_USED_AUDIO_PATH, 1f, PitchLevel.Medium);
            return;
        }

        audioManager.PlaySoundEffect(ABILITY_USED_AUDIO_PATH, 1f, PitchLevel.Medium);
    }
    private void OnPlayerDied()
    {
        // Plays nothing itself: it subscribes for the next sequence end, and
        // OnPostDeathSequencePlayed unsubscribes when that fires.
        sequenceManager.OnSequenceEnded.AddListener(OnPostDeathSequencePlayed);
    }
    private void OnPostDeathSequencePlayed(GameSequence sequence)
    {
        sequenceManager.OnSequenceEnded.RemoveListener(OnPostDeathSequencePlayed);
    }
    private void OnPlayerDamageTaken()
    {
        audioManager.PlaySoundEffectAtRandomPitch(PLAYER_TAKE_DAMAGE_AUDIO_PATH, 1f);
    }
    private void OnPlayerLevelUp()
    {
        if (isBusinessSimulatorChallenge)
            audioManager.PlaySoundEffect(ABILITY_USED_AUDIO_PATH, 1f, PitchLevel.Medium);
        else
            audioManager.PlaySoundEffect(PLAYER_LEVEL_UP_AUDIO_PATH, 1f, PitchLevel.Medium);
    }
    private void OnPlayerCrit()
    {
        audioManager.PlaySoundEffect(PLAYER_CRIT_AUDIO_PATH, 0.75f, PitchLevel.Medium);
    }
    private void OnPlayerHealed()
    {
        audioManager.PlaySoundEffect(PLAYER_HEALED_AUDIO_PATH, 1f, PitchLevel.Medium);
    }
    private void OnReloadStarted()
    {
        float reloadTime = runManager.CharacterSheet.ReloadTime;

        // No reload sound when the reload is shorter than the time between attacks.
        if(reloadTime < runManager.CharacterSheet.TimeBetweenAttacks) return;

        // Reload times under 1.25 s play the fast clip with a 0.25 s delay. Longer ones play the
        // normal clip with a delay of reloadTime - 1.15 s, so 3 s gives 1.85 s and 1.25 s gives
        // 0.1 s.
        if(reloadTime - 0.25f < 1f) audioManager.PlaySoundEffectWithDelay(RELOAD_FAST_AUDIO_PATH, 0.25f, 1f, PitchLevel.Medium);
        else audioManager.PlaySoundEffectWithDelay(RELOAD_AUDIO_PATH, reloadTime - 1f - 0.15f, 1f, PitchLevel.Medium);
    }
    private void OnPlayerBlock(Unit unit)
    {
        if(playerUnit.Dead)
        {
            // After death, parry events play damage sounds spaced by the random gap, and only
            // while a game sequence is running, because its progress sets the volume.
            if(Time.time - lastDamageSoundPlayed > nextTimeBetweenDamageSounds && sequenceManager.CurrentSequence != null)
            {
                // The second argument is the volume multiplier, so the sounds fade as the sequence
                // advances: progress 0.4 gives 0.6, progress 1 gives 0.
                audioManager.PlaySoundEffectAtRandomPitch(PLAYER_TAKE_DAMAGE_AUDIO_PATH, 1f - sequenceManager.CurrentSequence.Progress);
                lastDamageSoundPlayed = Time.time;
                nextTimeBetweenDamageSounds = Random.Range(0.1f, 0.25f);
            }
            return;
        }

        audioManager.PlaySoundEffect(PLAYER_BLOCK_AUDIO_PATH, 1f, PitchLevel.Medium);
    }
}
