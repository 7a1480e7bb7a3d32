/*
 * Plays a randomly pitched pickup sound when experience-granting loot is collected, rate-limited
 * so bursts of pickups don't stack sounds.
 */
using UnityEngine;
using UnityEngine.Events;

public class LootAudioHandler : AudioHandler
{
    public const string LOOT_COLLECTED_AUDIO_PATH = "Loot/ExperienceGemCollected";
    private const float MINIMUM_TIME_BETWEEN_LOOT_SOUNDS = 0.025f;

    private float lastLootSound;
    private LootManager lootManager;

    public override void Enable()
    {
        lootManager = Manager.Get<LootManager>();
        if(lootManager == null) return;

        lootManager.OnLootCollected.AddListener(OnLootCollected);
    }
    public override void Disable()
    {
        if(lootManager == null) return;

        lootManager.OnLootCollected.RemoveListener(OnLootCollected);
    }

    private void OnLootCollected(LootObject loot_object)
    {
        if(Time.time - lastLootSound < MINIMUM_TIME_BETWEEN_LOOT_SOUNDS) return;

        if(loot_object is ExperienceGrantingObject)
        {
            audioManager.PlaySoundEffectAtRandomPitch(LOOT_COLLECTED_AUDIO_PATH, 0.5f);
        }

        // The timestamp updates for any collected loot, so a non-experience pickup also starts the
        // 0.025 s window. Two pickups 0.01 s apart give one sound.
        lastLootSound = Time.time;
    }
}
