/*
 * Base for talents that react when other talents are learned. Equip builds the list of allowed
 * types and subscribes to learn events. Each learned talent must pass a chain of filters and a
 * chance roll, and each one that passes is counted until the requirement is met, at which point
 * ProcTalent runs. ProcOnlyOnce subclasses stop after their first proc. Others fire again on every
 * later qualifying talent, because the counter is never reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class OnTalentLearntTalent : Talent
{
    private bool hasProcced;

    private int talentsLearnt;

    private List<Type> requiredTalentTypes;

    protected Talent mostRecentPurchasedTalent;

    public virtual int Requirement => 1;

    public virtual TalentRarity RequiredRarity => TalentRarity.Rare;

    public virtual float ProcChance => 1f;

    public virtual bool ProcOnlyOnce => false;

    protected virtual List<Type> GetRequiredTalentTypes() => new List<Type>();

    /// <summary>
    /// Reaches zero at the requirement and goes below zero as later talents keep being counted, so
    /// Requirement 5 with 3 counted gives 2.
    /// </summary>
    protected int requirementRemaining => this.Requirement - this.talentsLearnt;

    public override void Equip()
    {
        // Must run before any learn event, because the filter reads this list; an empty list lets
        // any type pass.
        this.requiredTalentTypes = this.GetRequiredTalentTypes();
        this.talentManager.OnTalentLearnt.AddListener(new UnityEngine.Events.UnityAction<Talent>(this.OnTalentLearnt));
    }

    public override void Unequip() => this.talentManager.OnTalentLearnt.RemoveListener(new UnityEngine.Events.UnityAction<Talent>(this.OnTalentLearnt));

    protected virtual void OnTalentLearnt(Talent talent)
    {
        if (talent.Destroyed)
        {
            return;
        }
        if (talent == this)
        {
            return;
        }
        if (talent.IsAbilityTalent)
        {
            return;
        }
        if (this.requiredTalentTypes.Count > 0 && !this.requiredTalentTypes.Contains(talent.GetType()))
        {
            return;
        }
        // TalentRarity.None turns off the rarity filter.
        if (this.RequiredRarity != TalentRarity.None && talent.Rarity != this.RequiredRarity)
        {
            return;
        }
        if (UnityEngine.Random.value < this.ProcChance)
        {
            this.talentsLearnt++;
            this.mostRecentPurchasedTalent = talent;
            if (this.talentsLearnt >= this.Requirement)
            {
                if (!this.ProcOnlyOnce || !this.hasProcced)
                {
                    this.ProcTalent();
                }
            }
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        this.hasProcced = true;
    }
}
