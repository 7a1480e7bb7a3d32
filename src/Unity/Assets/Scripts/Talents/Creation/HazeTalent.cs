/// <summary>
/// Epic talent that listens for status effects applied through the combat manager. When
/// Random.value is at or below 0.1, it heals the player 5 points and procs. Each application is
/// rolled independently.
/// </summary>
public class HazeTalent : Talent
{
    private const float PROC_CHANCE = 0.1f;
    private const int HEAL_AMOUNT = 5;

    public override string ReferenceName => "Haze";
    public override string Description => "Whenever you apply a Status Effect you have a " + (PROC_CHANCE * 100f) + 
        "% chance to heal " + HEAL_AMOUNT + " Health Points";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f, HEAL_AMOUNT);

    public override void Equip()
    {
        combatManager.OnStatusEffectApplied.AddListener(OnStatusApplied);
    }

    private void OnStatusApplied(StatusEffect status_effect, EnemyUnit enemy_unit)
    {
        if (UnityEngine.Random.value > PROC_CHANCE)
        {
            return;
        }

        runManager.PlayerInstance.Heal(HEAL_AMOUNT, false);

        ProcTalent();
    }
}
