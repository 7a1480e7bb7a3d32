/// <summary>
/// Legendary talent that raises AttackDamage by 1 after each completed basic attack and removes the
/// accumulated gain when a reload completes.
/// </summary>
public class TheCountTalent : Talent {
    private const int ATTACK_DAMAGE_INCREASE = 1;
    private int attackAdded;
    public override string ReferenceName {
        get {
            return "The Count";
        }
    }

    public override string Description {
        get {
            // The literal 1 equals ATTACK_DAMAGE_INCREASE, as does the single step in
            // OnBasicAttackComplete.
            return "Your Attack Damage is increased by " + 1.ToString() + " every time you Basic Attack until you Reload";
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), 1);
    }

    public override void Equip() {
        playerUnit.OnAnyBasicAttackComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnBasicAttackComplete));
        playerUnit.OnReloadComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnReloadComplete));
    }

    private void OnBasicAttackComplete() {
        // attackAdded tracks exactly what was added. Three attacks add 3 and the next reload takes
        // 3 back, while a reload with no attacks since the last one removes 0.
        this.attackAdded++;
        runManager.CharacterSheet.AttackDamage++;
    }

    private void OnReloadComplete() {
        runManager.CharacterSheet.AttackDamage -= this.attackAdded;
        this.attackAdded = 0;
    }
}
