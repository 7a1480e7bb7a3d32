/*
 * An enemy that rolls as it moves and has a shadow object that sits beside it rather than under
 * it. On Start the shadow is moved under the enemy's parent. Each frame the shadow follows the
 * enemy's x and z but keeps its own y. The shadow is destroyed together with the enemy in Die.
 */
using DG.Tweening;
using UnityEngine;

public class Apple : EnemyUnit
{
    public GameObject Shadow;
    /// <summary>
    /// The sorting layer may change only while the sorting order is not yet initialised, and only
    /// if the base class also allows it.
    /// </summary>
    protected override bool canChangeSortingLayer => base.canChangeSortingLayer && !this.sortingOrderInitialised;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.None;
    public override string ReferenceName => "Apple";
    public override float BaseMovementSpeed => 1.5f;

    public override Vector3 HealthBarOffset => new Vector3(0.15f, 0.3f, 0.0f);

    public override int BaseCollisionDamage => 5;

    public override int BaseExperienceValue => 5;

    public override int MaxHealthPoints => 5;

    public override float BobOffset => 0.4f;

    public override float BaseBobSpeed => 0.65f;

    public override bool JumpStyleBobbing => true;

    protected override void Start()
    {
        base.Start();

        //Child the shadow to the Grid
        this.Shadow.transform.SetParent(this.transform.parent);
    }

    public override void Die(bool self_inflicted)
    {
        base.Die(self_inflicted);

        //Destroy the Shadow
        Destroy(this.Shadow);
    }

    protected override void Update()
    {
        base.Update();

        // Die destroys the shadow, and Unity's null comparison is true for destroyed objects, so
        // this check keeps later frames from moving it.
        if (this.Shadow != null)
        {
            // The shift flips with facing: facing East puts the shadow 0.027 to the left of the
            // body, any other facing puts it 0.027 to the right.
            float shadow_offset = this.currentFaceDirection == Direction.East ? -0.027f : 0.027f;
            this.Shadow.transform.position = new Vector3(this.transform.position.x + shadow_offset, this.Shadow.transform.position.y, this.transform.position.z);
        }
    }

    protected override void UpdateMovement()
    {
        base.UpdateMovement();
        // Spins 80 degrees per second around -z when travelling East and around +z otherwise, so
        // the roll direction matches the travel direction.
        var rotation_direction = CurrentTravelDirection == Direction.East ? Vector3.back : Vector3.forward;
        this.transform.Rotate(rotation_direction, 80.0f * Time.deltaTime);
    }
}
