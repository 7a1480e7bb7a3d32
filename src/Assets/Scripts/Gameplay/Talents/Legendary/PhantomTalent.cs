/// <summary>
/// Legendary talent that, the first time in a Night the player drops below 35% health, fires a
/// basic attack in each input direction with temporarily overridden shot count, range and speed,
/// then heals. OnPlayerDamageTaken checks the health ratio after each hit and calls ProcTalent,
/// which sets hasProccedThisNight. OnNightComplete clears the flag, so there is at most one proc
/// per Night. HasEnhancement reports true only while the flag is clear.
/// </summary>
public class PhantomTalent : Talent {
    private const float HEALTH_RATIO = 0.35f;
    private const int BASIC_ATTACKS_TO_FIRE = 5;
    private bool hasProccedThisNight;
    public override string ReferenceName {
        get {
            return "Iridescence";
        }
    }

    public override string Description {
        get {
            return "The first time you fall below " + (HEALTH_RATIO * 100f) + "% Health Points each Night you fire " + BASIC_ATTACKS_TO_FIRE + " Basic Attacks in every direction and Heal to Maximum Health Points";
        }
    }

    public override string Enhancement {
        get {
            return string.Format(base.Enhancement, HEALTH_RATIO * 100f);
        }
    }

    public override bool HasEnhancement {
        get {
            return !this.hasProccedThisNight;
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

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), HEALTH_RATIO * 100f, BASIC_ATTACKS_TO_FIRE);
    }

    public override void Equip() {
        levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnNightComplete));
        runManager.OnPlayerDamageTaken.AddListener(new UnityEngine.Events.UnityAction(this.OnPlayerDamageTaken));
    }

    private void OnPlayerDamageTaken() {
        if (this.hasProccedThisNight) {
            return;
        }
        // The ratio must be strictly below 0.35: a CurrentHealthRatio of exactly 0.35 does not
        // proc, but 0.34 does.
        if (this.playerUnit.CurrentHealthRatio >= PhantomTalent.HEALTH_RATIO) {
            return;
        }
        this.ProcTalent();
    }

    public override void ProcTalent() {
        base.ProcTalent();
        // The flag is set before firing and healing, so any damage event raised during the burst
        // returns early instead of starting a second proc.
        this.hasProccedThisNight = true;
        int shotsPerBasicAttack = this.runManager.CharacterSheet.ShotsPerBasicAttack;
        float baseRange = this.runManager.CharacterSheet.BaseRange;
        float projectileSpeed = this.runManager.CharacterSheet.ProjectileSpeed;
        // The three stats are saved, overridden for every direction's attack and then restored, so
        // the burst uses 5 shots, range 10 and speed 10 without a lasting change. The 5 equals
        // BASIC_ATTACKS_TO_FIRE.
        this.runManager.CharacterSheet.ShotsPerBasicAttack = 5;
        this.runManager.CharacterSheet.BaseRange = 10f;
        this.runManager.CharacterSheet.ProjectileSpeed = 10f;
        System.Collections.Generic.List<Direction> allDirections = InputManager.GetAllDirections();
        for (int i = 0; i < allDirections.Count; i++) {
            Direction type_index = allDirections[i];
            this.playerUnit.ExecuteAttack(type_index, false, true, false);
        }
        this.runManager.CharacterSheet.ShotsPerBasicAttack = shotsPerBasicAttack;
        this.runManager.CharacterSheet.BaseRange = baseRange;
        this.runManager.CharacterSheet.ProjectileSpeed = projectileSpeed;
        this.playerUnit.Heal(this.playerUnit.MaxHealthPoints, false);
    }

    private void OnNightComplete() {
        this.hasProccedThisNight = false;
    }
}
