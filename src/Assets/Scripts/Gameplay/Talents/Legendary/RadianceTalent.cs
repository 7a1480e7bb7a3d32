/// <summary>
/// Legendary talent that spawns a damaging Nova wherever an attack strikes a Prism-tagged attack,
/// at most once per 0.5 seconds. OnAttackStruck applies the tag check and the internal cooldown,
/// records the proc time and calls ProcTalent. CreateExplosion then fires a Nova from a particle
/// object, unless the per-frame attack limit or the nova limit has been reached. Damage is
/// BASE_DAMAGE scaled by the Ability Power multiplier.
/// </summary>
public class RadianceTalent : Talent {
    private const float INTERNAL_COOLDOWN = 0.5f;
    private float lastProcTime;
    private const int BASE_DAMAGE = 4;
    private const float EXPLOSION_RADIUS = 1f;
    private const float EXPLOSION_EXPANSION_TIME = 0.5f;
    private const string EXPLOSION_PREFAB_REFERENCE = "FlameTrapNovaParticles";
    public override string ReferenceName {
        get {
            return "Radiance";
        }
    }

    public override string Description {
        get {
            return "Whenever a Basic Attack passes through a " + this.GameplayElementsToDisplay()[0].Name + " it creates a small Nova dealing " + this.damage.ToString() + " damage (increased by Ability Power)";
        }
    }

    public override string Enhancement {
        get {
            return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    public override bool RequiresClassLevelUnlock {
        get {
            return true;
        }
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay() {
        return new System.Collections.Generic.List<GameplayElement> {
            new PrismGameplayElement()
        };
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name, this.damage);
    }

    public override void Equip() {
        this.combatManager.OnAttackStruck.AddListener(new UnityEngine.Events.UnityAction<Attack, Attack>(this.OnAttackStruck));
    }

    private void OnAttackStruck(Attack target, Attack striker) {
        if (!target.Tags.Contains("Prism")) {
            return;
        }
        // The literal 0.5f equals INTERNAL_COOLDOWN. After a proc at 10.0, a strike at 10.3 is
        // ignored and one at 10.5 passes.
        if (UnityEngine.Time.time - this.lastProcTime < 0.5f) {
            return;
        }
        // The time and the proc are recorded before the limit checks in CreateExplosion, so a
        // skipped Nova still starts the cooldown.
        this.lastProcTime = UnityEngine.Time.time;
        this.ProcTalent();
        this.CreateExplosion(target.transform.position);
    }

    protected virtual int damage {
        get {
            if (runManager == null) {
                // Without a run manager, BASE_DAMAGE is returned unscaled. With a multiplier of
                // 1.5, the result is RoundToInt of 6.0, which is 6.
                return 4;
            }
            return UnityEngine.Mathf.RoundToInt((float)4 * runManager.CharacterSheet.AbilityPowerMultiplier);
        }
    }

    public UnityEngine.GameObject GetNovaInstance() {
        return resourcesManager.GetParticleSystem("FlameTrapNovaParticles", true).gameObject;
    }

    private void CreateExplosion(UnityEngine.Vector3 position) {
        if (!CombatManager.CanAddMoreAttacksThisFrame) {
            return;
        }
        if (!this.combatManager.CanAddMoreNovas()) {
            return;
        }
        // The 1f and 0.5f literals equal EXPLOSION_RADIUS and EXPLOSION_EXPANSION_TIME. A Nova
        // component is added to the object that GetNovaInstance returns, using the particle name
        // stored in EXPLOSION_PREFAB_REFERENCE.
        this.GetNovaInstance().AddComponent<Nova>().Fire(position, 1f, 0.5f, this.damage, 1, -1f);
    }
}
