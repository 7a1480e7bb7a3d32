/*
 * When applied, adds 0.5 to the waves-mode combo point multiplier; the description formats it as
 * 50 (0.5 × 100).
 */
using UnityEngine.Events;

public class MythicWarriorRelic : MythicRelic
{
    private const float COMBO_POINT_INCREASE = 0.5f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, COMBO_POINT_INCREASE * 100f);

    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.WavesModeComboPointMultiplier += COMBO_POINT_INCREASE;
    }
}
