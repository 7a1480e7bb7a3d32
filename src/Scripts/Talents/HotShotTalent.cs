/*
 * Converts the shots of the final basic attack in a clip into fireballs that burn enemies.
 * ProcTalent opens a window by subscribing OnBasicAttackFired to the fired event, and the player's
 * basic-attack-complete event closes it. Each bullet fired in that window is tagged FIREBALL_TAG,
 * and OnAttackHitEnemy adds Burning to any enemy hit by an attack with that tag.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HotShotTalent : OnFinalShotTalent
{
    private const string FIREBALL_REFERENCE = "Fireball";
    private const string FIREBALL_TAG = "FireballShot";

    private Sprite fireballSprite;

    private ColourManager colourManager;
    private LootManager lootManager;

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override string ReferenceName
    {
        get { return "Hot Shot"; }
    }

    public override string Description
    {
        // GetStatusEffectsToDisplay below supplies one Burning entry, which this text reads at
        // index 0.
        get { return "Your final Basic Attack each clip fires Fireballs that apply " + StatusEffectsToDisplay()[0].Name; }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> status_effects = new List<StatusEffect>();
        status_effects.Add(new BurningStatusEffect());
        return status_effects;
    }

    public GameObject FireballPrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(FIREBALL_REFERENCE);
        }
    }

    public override void Equip()
    {
        base.Equip();

        colourManager = Manager.Get<ColourManager>();
        lootManager = Manager.Get<LootManager>();

        fireballSprite = FireballPrefab.GetComponent<SpriteRenderer>().sprite;

        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);

        runManager.PlayerInstance.OnAnyBasicAttackComplete.AddListener(OnBasicAttackComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // Because the listener is added here, only attacks fired after a proc and before the basic
        // attack completes become fireballs.
        combatManager.OnAttackFired.AddListener(OnBasicAttackFired);
    }

    public void OnAttackHitEnemy(Attack attack, Unit unit)
    {
        if (!attack.Tags.Contains(FIREBALL_TAG))
        {
            return;
        }

        EnemyUnit enemy = unit as EnemyUnit;

        // Only enemy units can take the effect; other units hit by a fireball are ignored.
        if (enemy != null)
        {
            enemy.TryAddStatusEffect(new BurningStatusEffect());
        }
    }

    private void OnBasicAttackComplete()
    {
        combatManager.OnAttackFired.RemoveListener(OnBasicAttackFired); 
    }

    public void OnBasicAttackFired(Attack attack)
    {
        // Attacks that already carry the tag are skipped, so a fireball is not processed twice.
        if (attack.Tags.Contains(FIREBALL_TAG))
        {
            return;
        }

        // Extra shots made by talents keep their own form.
        if (attack.FromTalent)
        {
            return;
        }

        Bullet bullet = null;

        if (attack is Bullet)
        {
            bullet = (Bullet)attack;
        }
        else
        {
            Debug.LogError("Player's basic attack isn't a bullet so cannot proc Spark Quiver");
            return;
        }

        // Only untagged bullets get the fireball sprite, rotation and collider setting. Bullets
        // tagged by other talents keep their look but still gain the fireball tag, so they still
        // burn.
        if (bullet.Tags.Count == 0)
        {
            bullet.SetSprite(fireballSprite);
            bullet.transform.rotation = Quaternion.Euler(Vector3.forward * InputManager.DirectionRotations[bullet.TravelDirection]);
            bullet.SetColliderStretchSetting(ColliderStretchSetting.General_With_Reset);
        }

        bullet.Tags.Add(FIREBALL_TAG);

        // This also runs the override above again, which adds the fired listener once more.
        ProcTalent();
    }
}
