/// <summary>
/// Legendary Soulflame talent built on RegularSoulflamesTalent with a base count of 4 that also
/// makes every fired Soulflame bullet gain damage the longer it survives. Equip runs the base setup
/// first and then listens for fired attacks. OnAttackFired picks out Bullet attacks tagged
/// Soulflame and raises their per-second damage growth. Both description texts switch between
/// singular and plural wording based on SoulflameCount.
/// </summary>
public class EternalEmbersTalent : RegularSoulflamesTalent {
    private const int DAMAGE_PER_SECOND = 1;

    public override int BaseSoulflameCount {
        get {
            return 4;
        }
    }

    public override string ReferenceName {
        get {
            return "Eternal Embers";
        }
    }

    public override string Description {
        get {
            string text = "Create ";
            if (this.SoulflameCount == 1) {
                text = text + "a " + this.GameplayElementsToDisplay()[0].Name;
            }
            else {
                text = text + this.SoulflameCount.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName;
            }
            // The literal 1 equals DAMAGE_PER_SECOND and matches the single step added in
            // OnAttackFired.
            return text + " every " + this.TimeBetweenSouflameSpawn.ToString() + " seconds. Your Soulflames deal " + 1.ToString() + " additional damage every second they are alive";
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

    public override System.Type ChallengeCompleteUnlockRequirement {
        get {
            return typeof(FlameWarChallenge);
        }
    }

    public override void Equip() {
        base.Equip();
        combatManager.OnAttackFired.AddListener(new UnityEngine.Events.UnityAction<Attack>(this.OnAttackFired));
    }

    protected override string GetLocalizedDescription() {
        // The plural localized string takes five arguments with the count first, and the singular
        // one takes four. Each localized entry must use its placeholders in the same order as
        // these arrays.
        if (this.SoulflameCount > 1) {
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-EternalEmbers-DescriptionPlural"), new object[] {
                this.SoulflameCount,
                this.GameplayElementsToDisplay()[0].PluralName,
                this.TimeBetweenSouflameSpawn,
                this.GameplayElementsToDisplay()[0].PluralName,
                1
            });
        }
        return string.Format(base.GetLocalizedDescription(), new object[] {
            this.GameplayElementsToDisplay()[0].Name,
            this.TimeBetweenSouflameSpawn,
            this.GameplayElementsToDisplay()[0].PluralName,
            1
        });
    }

    private void OnAttackFired(Attack attack) {
        Bullet bullet = attack as Bullet;
        if (bullet == null) {
            return;
        }
        if (!attack.Tags.Contains("Soulflame")) {
            return;
        }
        // The increment stacks on any per-second gain the bullet already has, while the cap of 999
        // is assigned and replaces any earlier cap.
        bullet.DamagePerRangeSecondSurvived++;
        bullet.MaximumDamagePerSecondSurvived = 999;
    }
}
