/*
 * The bone pile a Skelebob leaves behind. It stays still and kills itself when offscreen. It
 * shakes during the last quarter of its wait. After TimeForSpawnSkelebob seconds from spawnTime,
 * it spawns a Skelebob at its position with one more resurrection than it was given, then dies.
 */
using DG.Tweening;
using UnityEngine;

public class Skull : EnemyUnit
{
    public const float BASE_TIME_FOR_SKELEBOB_RESPAWN = 8.0f;
    public float TimeForSpawnSkelebob = BASE_TIME_FOR_SKELEBOB_RESPAWN;
    private bool shaking;
    public float TIME_FOR_SHAKE_RATIO = 0.75f;
    public int PreviousSkelebobRessurections;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.None;
    public override float BaseMovementSpeed => 0;
    protected override float absoluteMinimumSpeed => 0;
    public override int BaseCollisionDamage => 0;

    public override int BaseExperienceValue => 5;
    public override int MaxHealthPoints => 8;
    public override float BaseBobSpeed => 0;
    public override bool UseTrueKnockback => false;
    public override bool DealsDamageToHelpers => false;
    public override string ReferenceName => "Bone Pile";

    protected override void Update()
    {
        base.Update();

        if (!this.Dead)
        {
            if(this.IsOffScreen)
            {
                this.Die(true);
                return;
            }
        }

        // Timed from spawnTime. With the default 8 s wait and 0.75 ratio, shaking starts at 6 s
        // and runs for the last 2 s.
        float time_since_spawn = Time.time - this.spawnTime;
        if (time_since_spawn >= TimeForSpawnSkelebob)
        {
            ReplaceSelfWithSkelebob();
        }

        if (!this.shaking && time_since_spawn >= TimeForSpawnSkelebob * this.TIME_FOR_SHAKE_RATIO)
        {
            this.transform.DOShakePosition(this.TimeForSpawnSkelebob - time_since_spawn, strength: 0.1f, vibrato: 20, randomness: 90, snapping: false, fadeOut: true);
            this.shaking = true;
        }
    }

    private void ReplaceSelfWithSkelebob()
    {
        var skelebob = (Skelebob)this.SpawnUnit(this.levelManager.SkelebobPrefab);

        skelebob.transform.position = this.transform.position;
        // Adding one here is what lets the five-resurrection cap in Skelebob eventually end the
        // cycle.
        skelebob.SkelebobRessurections = this.PreviousSkelebobRessurections + 1;
        this.Die(self_inflicted: true);
    }
}
