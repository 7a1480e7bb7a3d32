/*
 * Places an explosive trap a random distance ahead of the player, slightly offset to the side. Its
 * damage follows the character's attack damage plus bonus trap damage. When a trap damages a unit,
 * OnUnitHit spawns a small nova explosion at the trap's position. Upgrade A repeats that explosion
 * at the same spot after a short delay, and upgrade B may refund a charge. CreateExplosion does
 * nothing when the combat manager has no room for more attacks or novas. Each fired trap is
 * recorded in mineInstances, and the base class limits active traps to fifteen.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class MinesAbility : PermanentProjectileAbility
{
    public override string ReferenceName => "Explosive Trap";
    public override string Description
    {
        get
        {
            var ret = "Place an Explosive Trap that deals your Attack Damage (" + Damage.ToString() + ") to all nearby enemies on impact (Maximum " + MaximumObjectCount.ToString() + " Traps)";
            // Outside the InGame state the upgrade checks are skipped, so only the base text is
            // returned.
            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    ret += "\n\n<b>[" + UpgradeAName + "]</b> Explosive Traps explode a second time after a delay";
                }
                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    ret += "\n\n<b>[" + UpgradeBName + "]</b> " + CHARGE_UPGRADE_CHANCE.ToString() + "% chance to give a bonus charge on detonation";
                }
            }
            return ret;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Damage, MaximumObjectCount);
    }
    protected override string GetUpgradeBShortDescription()
    {
        return string.Format(base.GetUpgradeBShortDescription(), CHARGE_UPGRADE_CHANCE);
    }

    public override string UpgradeBDescription => string.Format(base.UpgradeBDescription, CHARGE_UPGRADE_CHANCE, DisplayName);

    public override int BaseCost => 0;
    public override float BaseCooldown => 6f;
    public override int BaseMaxCharges => 3;
    public override float ProjectileSpeed => 0;
    public override int MaximumObjectCount => 15;
    public override int BaseDamage
    {
        get
        {
            if(runManager == null)
            {
                return DEFAULT_MINE_DAMAGE;
            }
            // Example: attack damage 7 and bonus trap damage 3 give traps 10 damage.
            return runManager.CharacterSheet.AttackDamage + runManager.CharacterSheet.BonusTrapDamage;
        }
    }

    private const int DEFAULT_MINE_DAMAGE = 5;
    private const float CHARGE_UPGRADE_CHANCE = 25f;
    private const float EXPLOSION_RADIUS = 1;
    private const float EXPLOSION_EXPANSION_TIME = 0.25f;
    /// <summary>
    /// This is 25 percent as a 0 to 1 probability, and OnUnitHit compares it against Random.value.
    /// </summary>
    private const float RECYCLE_CHARGE_CHANCE = CHARGE_UPGRADE_CHANCE / 100f;
    private const float CHAIN_REACTION_DELAY = 0.25f;
    private const string MINE_PREFAB_REFERENCE = "LandMine";
    private const string MINE_EXPLOSION_PREFAB_REFERENCE = "ExplosionSmall";
    /// <summary>
    /// Each read draws a new random value. So every FirePosition call places the trap 1 to 2.5
    /// units forward and within 0.25 units to either side.
    /// </summary>
    public float MinePositionForwardOffset => Random.Range(1f, 2.5f);
    public float MinePositionOrthogonalOffset => Random.Range(-.25f, .25f);

    public override GameObject ProjectilePrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(MINE_PREFAB_REFERENCE);
        }
    }

    public GameObject ExplosionPrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(MINE_EXPLOSION_PREFAB_REFERENCE);
        }
    }
    public override bool RotateToDirection => false;
    /// <summary>
    /// Each trap that FireProjectile returns successfully is appended here.
    /// </summary>
    public List<Bullet> mineInstances = new List<Bullet>();

    public override List<string> GetTagsToAdd()
    {
        var list = new List<string>();
        list.Add("Trap");
        return list;
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        var list = new List<GameplayElement>();
        list.Add(new TrapsGameplayElement());
        return list;
    }

    public override Vector2 FirePosition(Direction direction)
    {
        Vector2 position = playerUnit.transform.position;

        var vectorForward = InputManager.DirectionVectors[direction] * MinePositionForwardOffset;
        var vectorOrthogonal = InputManager.OrthogonalVectors[direction] * MinePositionOrthogonalOffset;
        return position + vectorForward + vectorOrthogonal;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }
        bullet.OnUnitDamaged.AddListener(OnUnitHit);

        mineInstances.Add(bullet);

        return bullet;
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        // The position is captured at hit time so the delayed lambda below reuses the same spot
        // for the second explosion.
        var attack_position = attack.transform.position;
        CreateExplosion(attack_position);

        if(runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            // The lambda closes over the captured position and, after 0.25 s, spawns an identical
            // explosion there.
            gameEventsManager.AddTimedEvent(CHAIN_REACTION_DELAY).OnTimedEventEnded.AddListener((TimedEvent timed_event) => { CreateExplosion(attack_position); });
        }
        // Random.value <= 0.25 gives about a one-in-four chance. On success, one charge is added
        // and ProcAbility is called.
        if(runManager.CharacterSheet.HasAbilityUpgradeB && Random.value <= RECYCLE_CHARGE_CHANCE)
        {
            GainCharges(1);
            ProcAbility();
        }
    }

    private void CreateExplosion(Vector3 position)
    {
        // Both a static per-frame attack limit and the instance's nova limit must allow it. If
        // either refuses, the explosion is dropped silently, and this applies to the delayed
        // upgrade A explosion as well.
        if(!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return;
        }
        if(!combatManager.CanAddMoreNovas())
        {
            return;
        }
        var explosion = Object.Instantiate(ExplosionPrefab);
        var nova = explosion.AddComponent<Nova>();
        // Damage comes from BaseDamage, the attack-plus-trap-bonus value, with radius 1 expanding
        // over 0.25 s.
        nova.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, BaseDamage);
    }
}
