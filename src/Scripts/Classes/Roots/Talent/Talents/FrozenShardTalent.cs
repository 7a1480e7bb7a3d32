/*
 * At the start of each Night's combat phase, spawns a Prism in a random direction with Frostbite
 * particles attached. Each Basic Attack that strikes that Prism gets a listener, and from then on
 * every enemy that attack damages is offered a Frostbite status. Events flow from phase entered to
 * Prism spawned, then Prism struck, then attack damages a unit.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrozenShardTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Frozen Shard";
        }
    }

    public override string Description
    {
        get
        {
            return "At the start of each Night create a " + this.GameplayElementsToDisplay()[0].Name + " that causes Basic Attacks to apply " + this.StatusEffectsToDisplay()[0].Name;
        }
    }

    public override string Enhancement
    {
        get
        {
            // Enhancement text takes the status name first and the element name second, the
            // reverse of the description's order.
            return string.Format(base.Enhancement, new object[] { this.StatusEffectsToDisplay()[0].Name, this.GameplayElementsToDisplay()[0].Name });
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name, this.StatusEffectsToDisplay()[0].Name);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementList = new List<GameplayElement>();
        gameplayElementList.Add(new PrismGameplayElement());
        return gameplayElementList;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffectList = new List<StatusEffect>();
        statusEffectList.Add(new FrostbiteStatusEffect());
        return statusEffectList;
    }

    public override void Equip()
    {
        this.levelManager.OnLevelPhaseEntered.AddListener(new UnityEngine.Events.UnityAction<LevelPhase>(this.OnLevelPhaseEntered));
    }

    public override void Unequip()
    {
        this.levelManager.OnLevelPhaseEntered.RemoveListener(new UnityEngine.Events.UnityAction<LevelPhase>(this.OnLevelPhaseEntered));
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        // Other phases are ignored, so one Prism appears each time the NightInProgress phase is
        // entered.
        if (level_phase != LevelPhase.NightInProgress)
            return;
        this.ProcTalent();
    }

    public string OrbParticlesReference
    {
        get
        {
            return "FrostbiteStatusEffect";
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Only Prisms spawned here get this listener; other Prisms don't enhance attacks.
        Attack prism = NinjaClass.SpawnPrismInRandomDirection();
        prism.OnAttackStruck.AddListener(new UnityEngine.Events.UnityAction<Attack, Attack>(this.OnPrismStruck));
        // Parenting with a zero local position and unit scale keeps the particles centred on the
        // Prism as it moves.
        ParticleSystem particleSystem = this.resourcesManager.GetParticleSystem(this.OrbParticlesReference, false);
        particleSystem.transform.SetParent(prism.transform);
        particleSystem.transform.localScale = Vector3.one * 1f;
        particleSystem.transform.localPosition = Vector3.zero;
    }

    private void OnPrismStruck(Attack prism, Attack striker)
    {
        if (!striker.IsBasicAttack)
            return;
        // Subscribed on the striker itself, so the effect follows that attack's later damage
        // events, not the Prism's.
        striker.OnUnitDamaged.AddListener(new UnityEngine.Events.UnityAction<Attack, Unit>(this.OnEnhancedAttackDamagedUnit));
    }

    private void OnEnhancedAttackDamagedUnit(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if ((object)enemyUnit == null)
            return;
        // TryAddStatusEffect is called for every damaged enemy; non-enemy units are skipped above.
        enemyUnit.TryAddStatusEffect(new FrostbiteStatusEffect());
    }
}
