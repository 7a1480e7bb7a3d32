/*
 * Defines a talent that rewards taking damage at a high enough combo level with rage and a
 * temporary attack-damage boost. Equip subscribes to the run manager's damage-taken event and the
 * level manager's night-complete event. Each qualifying hit procs the talent, which tracks how
 * much attack damage it has added so the night-complete handler can remove exactly that amount.
 */
using UnityEngine;

public class SoreLoserTalent : Talent
{
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    public override string ReferenceName
    {
        get { return "Sore Loser"; }
    }
    public override string Description
    {
        get { return "Taking damage with a [" + GetRequiredComboLevelName() + "] Combo or higher grants " + RAGE_TO_GAIN + " Rage and " + ATTACK_DAMAGE_TO_GAIN.ToString() + " Attack Damage until the end of the Night"; }
    }
    public override string Enhancement
    {
        get { return string.Format(base.Enhancement, GetRequiredComboLevelName()); }
    }

    private const int COMBO_LEVEL_FOR_PROC = 1;
    private const int RAGE_TO_GAIN = 10;
    private const int ATTACK_DAMAGE_TO_GAIN = 1;

    private int attackDamageGranted = 0;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GetLocalisedComboLevelName(), RAGE_TO_GAIN, ATTACK_DAMAGE_TO_GAIN);
    }

    private string GetLocalisedComboLevelName()
    {
        // Builds the localization key by appending the required combo level, so the name follows
        // COMBO_LEVEL_FOR_PROC.
        return Manager.Get<LocalizationManager>().GetLocalizedValue("General-ComboLevel" + COMBO_LEVEL_FOR_PROC.ToString());
    }
    protected string GetRequiredComboLevelName()
    {
        return PlayerClass.GetComboLevelNameForComboLevel(COMBO_LEVEL_FOR_PROC);
    }

    public override void Equip()
    {
        //Set up listeners
        runManager.OnPlayerDamageTaken.AddListener(OnDamageTaken);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnDamageTaken()
    {
        // Combo levels at or above COMBO_LEVEL_FOR_PROC, which is 1, qualify; at lower levels the
        // damage is ignored.
        if (runManager.GetCurrentComboLevel() >= COMBO_LEVEL_FOR_PROC)
        {
            ProcTalent();
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        runManager.PlayerInstance.GainResource(RAGE_TO_GAIN);
        runManager.CharacterSheet.AttackDamage += 1;
        // E.g. three qualifying hits in one night add 3 attack damage, and that total is recorded
        // here for later removal.
        attackDamageGranted += 1;
    }

    private void OnNightComplete()
    {
        // Subtracting the tracked total and then zeroing it returns attack damage to its pre-night
        // value and starts the next night's count at 0.
        runManager.CharacterSheet.AttackDamage -= attackDamageGranted;
        attackDamageGranted = 0;
    }

    public override void Unequip()
    {
    }
}
