/*
 * Guarantees a parry for one enemy attack per night and shows a shield effect on the player while
 * the guarantee lasts. Equip subscribes to level phase changes. Entering NightInProgress calls
 * AddBuff, which sets the character sheet's guaranteed-parry flag, resets the parry counter and
 * spawns the effect. Entering PostDay calls RemoveBuff. OnPlayerParry counts down and removes the
 * buff when the counter reaches zero. The buffActive flag makes AddBuff and RemoveBuff return
 * early on repeats, so repeated phase events neither stack effects nor destroy twice.
 */
using UnityEngine;

public class HoldYourGroundTalent : OnParryTalent
{
    private const int ATTACKS_TO_PARRY = 1;
    private const string BUFF_PREFAB_REFERENCE = "GlyphOfProtectionShield";
    private GameObject buffInstance;
    public int parriesRemaining;

    public override string ReferenceName => "Hold Your Ground";

    public override string Description => "The first enemy attack each day is guaranteed to be parried";

    public GameObject BuffPrefab => resourcesManager.GetAbilityPrefab(BUFF_PREFAB_REFERENCE);
    public override TalentRarity Rarity => TalentRarity.Rare;
    const float PARRY_CHANCE_TO_ADD = 1f;
    bool buffActive;

    //The first attack during each night is guaranteed to be parried.

    public override void Equip()
    {
        base.Equip();
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase phase)
    {
        if (phase == LevelPhase.NightInProgress)
            AddBuff();

        if (phase == LevelPhase.PostDay)
            RemoveBuff();
    }

    public override void Unequip()
    {
        base.Unequip();
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }

    protected override void OnPlayerParry(Unit unit)
    {
        base.OnPlayerParry(unit);
        // Once the counter is at zero, whether spent or never set this night, further parries
        // change nothing here.
        if (parriesRemaining == 0)
            return;

        // Only parries made while a night is in progress use up the counter.
        if (levelManager.NightInProgress)
            parriesRemaining--;

        if (parriesRemaining <= 0)
            RemoveBuff();
    }


    private void AddBuff()
    {
        if (buffActive == true)
            return;

        runManager.CharacterSheet.ParryIsGuarenteed = true;
        parriesRemaining = ATTACKS_TO_PARRY;
        var transform = runManager.PlayerInstance.transform;
        buffInstance = Object.Instantiate(BuffPrefab, transform);
        buffInstance.transform.position = transform.position;
        buffInstance.transform.localScale *= 1.5f;
        buffActive = true;
    }

    private void RemoveBuff()
    {
        if (buffActive == false)
            return;

        runManager.CharacterSheet.ParryIsGuarenteed = false;
        Object.Destroy(buffInstance);
        buffActive = false;
    }

}
