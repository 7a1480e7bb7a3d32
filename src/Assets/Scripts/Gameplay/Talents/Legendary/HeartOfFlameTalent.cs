/// <summary>
/// Legendary Soulflame talent, displayed as Blue Flame, built on RegularSoulflamesTalent with a
/// base count of 4, whose Soulflame hits can set enemies Burning. Equip runs the base setup,
/// listens for attacks hitting units and sets HasBlueFlame on the character sheet. OnAttackHitEnemy
/// keeps only hits tagged Soulflame, rolls against BURNING_CHANCE and applies a new
/// BurningStatusEffect to enemy units. The texts read the Burning name from the first status effect
/// to display, so that list must keep Burning first.
/// </summary>
public class HeartOfFlameTalent : RegularSoulflamesTalent {
    private const float BURNING_CHANCE = 0.2f;

    public override int BaseSoulflameCount {
        get {
            return 4;
        }
    }

    public override string ReferenceName {
        get {
            return "Blue Flame";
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
            // The literal 20f equals BURNING_CHANCE times 100, while the localized versions
            // compute the value from the constant.
            return text + " every " + this.TimeBetweenSouflameSpawn.ToString() + " seconds, your " + this.GameplayElementsToDisplay()[0].PluralName + " have a " + 20f.ToString() + "% chance to apply " + this.StatusEffectsToDisplay()[0].Name;
        }
    }

    public override string Enhancement {
        get {
            return string.Format(base.Enhancement, new object[] {
                this.GameplayElementsToDisplay()[0].PluralName,
                this.StatusEffectsToDisplay()[0].Name
            });
        }
    }

    protected override string GetLocalizedDescription() {
        // The plural text passes six arguments with the count first, and the singular text passes
        // five. Localized entries need their placeholders in these orders.
        if (this.SoulflameCount > 1) {
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-HeartOfFlame-DescriptionPlural"), new object[] {
                this.SoulflameCount,
                this.GameplayElementsToDisplay()[0].PluralName,
                this.TimeBetweenSouflameSpawn,
                this.GameplayElementsToDisplay()[0].PluralName,
                BURNING_CHANCE * 100f,
                this.StatusEffectsToDisplay()[0].Name
            });
        }
        return string.Format(base.GetLocalizedDescription(), new object[] {
            this.GameplayElementsToDisplay()[0].Name,
            this.TimeBetweenSouflameSpawn,
            this.GameplayElementsToDisplay()[0].PluralName,
            BURNING_CHANCE * 100f,
            this.StatusEffectsToDisplay()[0].Name
        });
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay() {
        return new System.Collections.Generic.List<StatusEffect> {
            new BurningStatusEffect()
        };
    }

    public override void Equip() {
        base.Equip();
        this.combatManager.OnAttackHitEnemy.AddListener(new UnityEngine.Events.UnityAction<Attack, Unit>(this.OnAttackHitEnemy));
        runManager.CharacterSheet.HasBlueFlame = true;
    }

    private void OnAttackHitEnemy(Attack attack, Unit unit) {
        if (!attack.Tags.Contains("Soulflame")) {
            return;
        }
        // Random.value lies between 0 and 1, so a roll of at most 0.2 passes, about one hit in
        // five. The roll comes before the enemy check, so hits on non-enemy units also use up a
        // roll.
        if (UnityEngine.Random.value > BURNING_CHANCE) {
            return;
        }
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit == null) {
            return;
        }
        enemyUnit.TryAddStatusEffect(new BurningStatusEffect());
    }
}
