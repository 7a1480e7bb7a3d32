/*
 * Turns a fired basic attack into a fully piercing, slightly transparent bullet. Its proc chance
 * is the base 5% plus the character sheet's quiver bonus.
 */
using UnityEngine;

public class SpectralQuiverTalent : OnBasicAttackFiredTalent
{
    private const float BASE_PROC_CHANCE = 0.05f;
	public override TalentRarity Rarity => TalentRarity.Rare;
	public override string ReferenceName => "Spectral Quiver";
	public override string Description => $"Your attacks have a {ProcChance * 100f}% chance to pierce through all enemies they hit";

    public override float ProcChance
    {
        get
        {
            // Before a run exists, runManager is null, so the text shows the bare 5%. With a
            // quiver bonus of 0.05 it reads 10%.
            if (runManager != null)
                return BASE_PROC_CHANCE + runManager.CharacterSheet.QuiverProcChanceIncrease;
            else
                return BASE_PROC_CHANCE;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f);
    }

    public override void OnBasicAttackFired(Attack attack)
    {
        // Attacks spawned by talents are ignored, so only real basic attacks can gain piercing.
        if (attack.FromTalent)
            return;

        if (attack is Bullet bullet)
        {
            bullet.EnableMaxPiercing();
            // Setting the main color's alpha to 0.75 marks the piercing bullet visually. A
            // non-bullet attack only logs an error and is left unchanged.
            UnityEngine.Color temp = bullet.GetMainColor();
            temp.a = 0.75f;
            bullet.SetMainColor(temp);
        }
        else
            Debug.LogError("Player's basic attack isn't a bullet so cannot proc Spark Quiver");
    }

}
