/*
 * On each final-shot proc, adds one shot to the basic attack and arms a flag. The first untagged
 * attack fired while the flag is armed becomes a skull: it is recoloured, tagged ExtraShot, given
 * the skull sprite and a size and collider override, and it applies Decay to living enemies it
 * collides with. Clearing the flag after that one conversion means each attack gets at most one
 * skull, even when two procs added two shots. When the manual basic attack completes, the added
 * shots are subtracted and the flag is cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeadShotTalent : OnFinalShotTalent
{
    /// <summary>
    /// Kept in this class because it derives from OnFinalShotTalent, not ExtraShotTalent, and so
    /// does not inherit a colour manager.
    /// </summary>
    ColourManager colourManager;
    public override string ReferenceName => "Dead Shot";

    public override string Description => GetLocalizedDescription();

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name);
    }

    protected virtual Color RoundColor => colourManager.GetGeneralAbilityColour();

    const int BULLETS_ON_RELOAD = 1;
    int bulletsAdded;
    bool didProcThisBasicAttack;

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new DecayStatusEffect());
        return effects;
    }

    const string SKULL_PREFAB_REFERENCE = "Skull";
    Sprite skullSprite;
    public override void Equip()
    {
        base.Equip();
        runManager.PlayerInstance.OnManualBasicAttackComplete.AddListener(OnBasicAttackComplete);
        // Unlike ExtraShotTalent, there is no ability filter here, so any attack fired while the
        // flag is armed can become the skull.
        combatManager.OnAttackFired.AddListener(OnBasicAttackFired);
        colourManager = Manager.Get<ColourManager>();
        skullSprite = SkullPrefab.GetComponent<SpriteRenderer>().sprite;
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        bulletsAdded++;
        // Each proc adds one shot and bulletsAdded records it, so two procs in one attack give +2
        // here and -2 on completion.
        runManager.CharacterSheet.AddShotsPerBasicAttack(1);
        didProcThisBasicAttack = true;
    }

    void OnBasicAttackComplete()
    {
        // Also clears the flag, so an armed proc whose skull was never fired does not carry over
        // into the next attack.
        runManager.CharacterSheet.AddShotsPerBasicAttack(-bulletsAdded);
        bulletsAdded = 0;
        didProcThisBasicAttack = false;
    }

    public GameObject SkullPrefab => resourcesManager.GetAbilityPrefab(SKULL_PREFAB_REFERENCE);
    public void OnBasicAttackFired(Attack attack)
    {
        if (!didProcThisBasicAttack) return;
        // The ExtraShot tag is shared with the Rounds talents, so a bullet one of them already
        // converted is skipped.
        if (attack.Tags.Contains("ExtraShot")) return;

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

        bullet.SetColor(RoundColor);
        bullet.Tags.Add("ExtraShot");
        // The listener is attached only to this bullet, so only the skull applies Decay.
        bullet.OnAttackCollided.AddListener(OnSkullCollided);
        bullet.SetSprite(skullSprite, -1);
        bullet.SetSizeOverride(2.25f);
        bullet.OverrideColliderSize(.1f, true);
        // Disarming after one conversion limits each attack to a single skull.
        didProcThisBasicAttack = false;
    }

    void OnSkullCollided(Attack attack, Unit unit)
    {
        // A dead unit gets no status effect.
        if (unit.Dead) return;
        if(unit is EnemyUnit enemy)
        {
            enemy.TryAddStatusEffect(new DecayStatusEffect());
        }
    }
}
