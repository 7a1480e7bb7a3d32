/*
 * Turns the bullets of the last basic attack in a clip into golden shots that deal extra damage
 * scaled to the player's current gold. The final-shot base class triggers ProcTalent, which starts
 * listening for fired attacks. Each fired player bullet is then tagged and recoloured, and the
 * listener is removed when that basic attack completes. Hits are handled separately: any attack
 * carrying the tag deals bonusDamage to an EnemyUnit on top of its normal damage.
 */
using DG.Tweening;
using System.Runtime.CompilerServices;
using UnityEngine;

public class GoldenShotTalent : OnFinalShotTalent
{
    #region Private Constants

    private const string GOLD_COIN_PREFAB_REFERENCE = "FlippingCoin";

    private const string GOLDEN_SHOT_TAG = "GoldenShot";
    private const float GOLD_DAMAGE_SCALING = .1f;

    #endregion

    #region Private Fields

    private ColourManager colourManager;
    private LootManager lootManager;

    #endregion

    #region Public Fields

    public GameObject CoinPrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(GOLD_COIN_PREFAB_REFERENCE);
        }
    }

    private int bonusDamage
    {
        get
        {
            // Gold is read when the hit lands and rounded to the nearest whole number: 237 gold
            // gives 23.7, which is dealt as 24.
            return Mathf.RoundToInt(runManager.PlayerInstance.CurrentResourceValue * GOLD_DAMAGE_SCALING);
        }
    }

    #endregion

    #region Display Fields

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Golden Shot";
        }
    }

    public override string Description
    {
        get
        {
            return "Your final Basic Attack each clip fires Golden Bullets dealing an additional " + GOLD_DAMAGE_SCALING * 100f + "% of Current Gold as Damage";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GOLD_DAMAGE_SCALING * 100f);
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        base.Equip();

        colourManager = Manager.Get<ColourManager>();
        lootManager = Manager.Get<LootManager>();

        combatManager.OnAttackHitEnemy.AddListener(OnBasicAttackHit);
        runManager.PlayerInstance.OnAnyBasicAttackComplete.AddListener(OnBasicAttackComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The fired-attack listener is only active between a proc and the end of that basic
        // attack, so ordinary shots are left untouched.
        combatManager.OnAttackFired.AddListener(OnBasicAttackFired);
    }

    public void OnBasicAttackHit(Attack attack, Unit unit)
    {
        if (!attack.Tags.Contains(GOLDEN_SHOT_TAG))
            return;

        if (unit is EnemyUnit)
        {
            ((EnemyUnit)unit).TryTakeDamage(bonusDamage);
        }
    }

    private void OnBasicAttackComplete()
    {
        combatManager.OnAttackFired.RemoveListener(OnBasicAttackFired);
    }

    public void OnBasicAttackFired(Attack attack)
    {
        // Already tagged bullets and talent-made attacks are skipped, so each player bullet is
        // marked at most once and talent projectiles never turn golden.
        if (attack.Tags.Contains(GOLDEN_SHOT_TAG))
            return;

        if (attack.FromTalent)
            return;

        Bullet attackBullet = null;

        if (attack is Bullet)
        {
            attackBullet = (Bullet)attack;
        }
        else
        {
            Debug.LogError("Player's basic attack isn't a bullet so cannot proc Spark Quiver");
            return;
        }


        // This tag is what OnBasicAttackHit checks, so only bullets marked here deal the
        // gold-scaled bonus.
        attackBullet.Tags.Add(GOLDEN_SHOT_TAG);

        attackBullet.SetMainColor(colourManager.GetGeneralAbilityColour());

        ProcTalent();
    }

    #endregion
}
