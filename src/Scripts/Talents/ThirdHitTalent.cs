/*
 * On every basic attack the character sheet flags as a third hit, adds bonus damage equal to the
 * current Attack Damage and, for bullets, doubles the size up to MaxBulletSize. ShowProc is false.
 * The descriptions show twice the Attack Damage, or 10 when there is no run manager.
 */
using UnityEngine;

public class ThirdHitTalent : OnBasicAttackFiredTalent
{
    private const int NORMAL_ATTACK_DAMAGE = 5;
    public const float THIRD_BULLET_SIZE_MULTIPLIER = 2f;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Three Hit Mechanic";
    public override string Description => $"Every third attack has double Attack Damage ({(runManager == null ? NORMAL_ATTACK_DAMAGE * 2 : runManager.CharacterSheet.AttackDamage * 2)})";
    public override bool ShowProc => false;

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), runManager == null ? NORMAL_ATTACK_DAMAGE * 2 : runManager.CharacterSheet.AttackDamage * 2);
    }

    public override void OnBasicAttackFired(Attack attack)
	{
        if (runManager.CharacterSheet.IsThirdHit) {
            attack.AdjustBonusDamage(runManager.CharacterSheet.AttackDamage);

            // Attacks that are not bullets still get the bonus damage but keep their size.
            Bullet bullet = attack as Bullet;

            if (bullet != null) {
                // Example: a BulletSize of 1.5 doubled is 3, which is clamped to a MaxBulletSize
                // of 2.5. The lower bound of 0 keeps the override from going negative.
                bullet.SetSizeOverride(Mathf.Clamp(runManager.CharacterSheet.BulletSize * THIRD_BULLET_SIZE_MULTIPLIER, 0f, runManager.CharacterSheet.MaxBulletSize));
            }

            ProcTalent();
        }
    }
}
