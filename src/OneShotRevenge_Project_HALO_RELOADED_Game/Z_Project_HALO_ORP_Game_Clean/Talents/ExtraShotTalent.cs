/*
 * Gives basic attacks a random chance to fire extra shots and reshapes those shots through a
 * subclass hook. At the start of each basic attack, OnBasicAttackBegun rolls against ProcChance.
 * On a success, ProcTalent raises the character sheet's shots per basic attack by
 * BasicAttacksToAdd and records the amount in bulletsAdded. While the attack fires, OnAttackFired
 * passes non-ability attacks to OnBasicAttackFired, which recolours and tags the first
 * BasicAttacksToAdd untagged bullets and hands each to ApplyExtraShot. OnBasicAttackComplete
 * subtracts the recorded shots and clears the counters, so all four listeners from Equip are
 * needed to keep the sheet balanced.
 */
using UnityEngine;

public abstract class ExtraShotTalent : Talent
{
    /// <summary>
    /// Number of bullets converted during the current proc; it caps conversions at
    /// BasicAttacksToAdd and is reset when the attack completes.
    /// </summary>
    int applicationsThisProc;
    /// <summary>
    /// Set by a successful roll and cleared on completion; only while it is true do fired bullets
    /// get converted and shots get removed.
    /// </summary>
    bool didProcThisBasicAttack;
    public virtual float BaseProcChance => 1;
    public virtual float ProcChance => BaseProcChance;

    int bulletsAdded;
    public int BasicAttacksToAdd => runManager.CharacterSheet.RoundsTalentsBonusBasicAttacks;

    protected abstract void ApplyExtraShot(Bullet bullet);

    protected ColourManager colourManager;

    public override void Equip()
    {
        colourManager = Manager.Get<ColourManager>();

        combatManager.OnAttackFired.AddListener(OnAttackFired);
        runManager.PlayerInstance.OnAnyBasicAttackBegun.AddListener(OnBasicAttackBegun);
        runManager.PlayerInstance.OnAnyBasicAttackComplete.AddListener(OnBasicAttackComplete);
        combatManager.OnAttackHitEnemy.AddListener(OnBasicAttackHit);
    }

    protected virtual void OnBasicAttackBegun()
    {
        // Random.value lies in 0 to 1, so with ProcChance 0.15 a roll of 0.2 returns here, and the
        // default ProcChance of 1 never returns.
        if (Random.value > ProcChance) return;
        didProcThisBasicAttack = true;
        ProcTalent();
    }

    protected virtual void OnBasicAttackComplete()
    {
        if(didProcThisBasicAttack)
        {
            applicationsThisProc = 0;
            didProcThisBasicAttack = false;
            RemoveProc();
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The added amount is stored rather than re-read later, because BasicAttacksToAdd reads
        // the sheet live and could differ by the time RemoveProc subtracts it.
        bulletsAdded += BasicAttacksToAdd;
        runManager.CharacterSheet.AddShotsPerBasicAttack(BasicAttacksToAdd);

    }

    protected virtual void RemoveProc()
    {
        // Subtracts exactly what the procs in this attack added, for example +1 at begin and -1
        // here, so the sheet returns to its base shot count.
        runManager.CharacterSheet.AddShotsPerBasicAttack(-bulletsAdded);
        bulletsAdded = 0;
    }

    protected virtual void OnAttackFired(Attack attack)
    {
        // Ability attacks are never converted; only basic attacks pass through.
        if (attack.IsAbility) return;
        OnBasicAttackFired(attack);
    }

    public virtual void OnBasicAttackHit(Attack attack, Unit unit)
    {
        
    }

    protected virtual Color RoundColor => colourManager.GetGeneralAbilityColour();

    public const string WAND_TAG = "Wand";
    public void OnBasicAttackFired(Attack attack)
    {
        if (!didProcThisBasicAttack) return;
        // With BasicAttacksToAdd of 2, the first two bullets of the proc are converted and a third
        // passes unchanged.
        if (applicationsThisProc >= BasicAttacksToAdd) return;
        // The ExtraShot tag is shared by every subclass, so once one Rounds talent converts a
        // bullet, other talents leave it alone.
        if (attack.Tags.Contains("ExtraShot")) return;
            
        Bullet bullet = null;
        if(attack is Bullet)
        {
            bullet = (Bullet)attack;
        }
        else
        {
            Debug.LogError("Player's basic attack isn't a bullet so cannot proc Spark Quiver");
            return;
        }

        bullet.SetColor(RoundColor);
        // Tagging before ApplyExtraShot lets the check above skip this bullet if the fire event
        // reaches it again.
        bullet.Tags.Add("ExtraShot");


            ApplyExtraShot(bullet);
        
        applicationsThisProc++;
    }
}
