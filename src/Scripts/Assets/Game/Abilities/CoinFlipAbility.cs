/*
 * Throws a coin whose damage is Attack Damage plus 10% of the player's current gold. When a coin
 * kills an enemy, it drops a gold coin that is collected straight away. Upgrade A adds Luck on
 * each such kill, and that Luck is taken back when the night completes. Upgrade B fires two extra
 * coins in other directions, raises the cost and shortens the cooldown. Cast registers the kill
 * and night-complete listeners once per night, and OnNightComplete removes them. FireProjectile
 * uses the resolvingHighStakes flag so that the extra shots do not spawn extras of their own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class CoinFlipAbility : ProjectileAbility
{
    private LootManager lootManager;

    private const string COIN_PREFAB_REFERENCE = "FlippingCoin";
    public override float ProjectileRange => 6.5f;

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(COIN_PREFAB_REFERENCE);
    public override string ReferenceName => "Coin Flip";

    /// <summary>
    /// The gold-scaled Damage is shown only while in game, where the run and the player's gold
    /// exist; elsewhere BaseDamage is shown. Upgrade lines are appended only in game as well.
    /// </summary>
    public override string Description {
        get {
            int damage = BaseDamage;
            if (gameFlowManager.CurrentGameState == GameState.InGame) {
                damage = Damage;
            }
            
            string description = $"Flip a Gold Coin that deals ({damage}) <color=#969696>(Attack Damage + {GOLD_DAMAGE_SCALING * 100}% of Current Gold)</color> damage to any enemy hit. If it kills an enemy it grants a Coin";


            if (gameFlowManager.CurrentGameState == GameState.InGame) {
                if (runManager.CharacterSheet.HasAbilityUpgradeA) {
                    description += $"\n\n<b>[{UpgradeAName}]</b> +{VENTURE_CAPITAL_EXTRA_LUCK * 100}% Luck on kill";
                }
                
                if (runManager.CharacterSheet.HasAbilityUpgradeB) {
                    description += $"\n\n<b>[{UpgradeBName}]</b> fires {HIGH_STAKES_EXTRA_SHOTS} additional coins, -{HIGH_STAKES_COOLDOWN_REDUCTION}s Cooldown";
                }
            }

            return description;
        }
    }
    
    /// <summary>
    /// Same in-game or out-of-game choice of damage value as Description. The template receives
    /// damage as {0} and the gold percentage as {1}.
    /// </summary>
    protected override string GetLocalizedDescription()
    {
        int damage = BaseDamage;
        if (gameFlowManager.CurrentGameState == GameState.InGame) {
            damage = Damage;
        }
        
        return string.Format(
            base.GetLocalizedDescription(),
            damage,
            GOLD_DAMAGE_SCALING * 100
        );
    }

    protected override string GetUpgradeAShortDescription()
    {
        return string.Format(
            base.GetUpgradeAShortDescription(),
            VENTURE_CAPITAL_EXTRA_LUCK * 100
        );
    }
    
    protected override string GetUpgradeBShortDescription()
    {
        return string.Format(
            base.GetUpgradeBShortDescription(),
            HIGH_STAKES_EXTRA_SHOTS,
            HIGH_STAKES_COOLDOWN_REDUCTION
        );
    }

    public override string UpgradeADescription => string.Format(
        base.UpgradeADescription, 
        VENTURE_CAPITAL_EXTRA_LUCK * 100
    );

    public override string UpgradeBDescription => string.Format(
        base.UpgradeBDescription, 
        HIGH_STAKES_EXTRA_SHOTS,
        HIGH_STAKES_COOLDOWN_REDUCTION
    );

    /// <summary>
    /// One resource, plus HIGH_STAKES_EXTRA_SHOTS when upgrade B is owned in game, so 1 + 2 = 3
    /// with the upgrade.
    /// </summary>
    public override int BaseCost {
        get {
            int cost = 1;

            if (gameFlowManager.CurrentGameState == GameState.InGame) {
                if (runManager.CharacterSheet.HasAbilityUpgradeB) {
                    cost += HIGH_STAKES_EXTRA_SHOTS;
                }
            }

            return cost;
        }
    }
	private const float BASIC_COOLDOWN = 6;

    /// <summary>
    /// The cooldown is 4 seconds with upgrade B while in game, which is 6 minus
    /// HIGH_STAKES_COOLDOWN_REDUCTION, and 6 seconds otherwise.
    /// </summary>
    public override float BaseCooldown => gameFlowManager.IsInGame ? (runManager.CharacterSheet.HasAbilityUpgradeB ? 4 : BASIC_COOLDOWN) : BASIC_COOLDOWN;

    public override float ProjectileSpeed => 7;
    public override bool RotateToDirection => true;

    /// <summary>
    /// Example: if base.Damage is 5 and the player holds 37 gold, then 0.1 * 37 = 3.7 rounds to 4,
    /// giving 9.
    /// </summary>
    public override int Damage {
        get {
            if (runManager == null) { return base.Damage; }
            float goldDamageScaling = GOLD_DAMAGE_SCALING;
            return base.Damage + Mathf.RoundToInt(goldDamageScaling * runManager.PlayerInstance.CurrentResourceValue);
        }
    }

    /// <summary>
    /// Example: with no run active it returns 3; in a run it tracks the character's Attack Damage
    /// directly.
    /// </summary>
    public override int BaseDamage {
        get {
            if (runManager == null) { return 3; }
            return runManager.CharacterSheet.AttackDamage;
        }
    }

    /// <summary>
    /// Set to true by the first shot of a cast that has upgrade B. While it is true, later
    /// FireProjectile calls spawn no extra coins. Only Cast resets it to false.
    /// </summary>
    private bool resolvingHighStakes;

    /// <summary>
    /// Running total of Luck granted by upgrade A since the last night ended, so exactly that
    /// amount can be subtracted again.
    /// </summary>
    private float luckAddedThisNight;

	private const float GOLD_DAMAGE_SCALING = 0.1f;
	private const float VENTURE_CAPITAL_EXTRA_LUCK = 0.01f;
	private const int HIGH_STAKES_EXTRA_SHOTS = 2;
	private const int HIGH_STAKES_COOLDOWN_REDUCTION = 2;

    private const string COIN_FLIP_TAG = "FlippingCoin";

    /// <summary>
    /// The callbackAdded check keeps the two listeners from being added more than once within a
    /// night.
    /// </summary>
    protected override void Cast()
    {
        base.Cast();
        resolvingHighStakes = false;

        if (!callbackAdded) {
            levelManager.OnNightComplete.AddListener(OnNightComplete);
            combatManager.OnAttackKilled.AddListener(OnAttackKilled);
            callbackAdded = true;
        }
    }

    /// <summary>
    /// Gives back the Luck gained this night and unsubscribes both listeners. It also clears
    /// callbackAdded so that the next Cast subscribes again.
    /// </summary>
    private void OnNightComplete()
    {
        runManager.CharacterSheet.Luck -= luckAddedThisNight;
        luckAddedThisNight = 0; 
        levelManager.OnNightComplete.RemoveListener(OnNightComplete);
        combatManager.OnAttackKilled.RemoveListener(OnAttackKilled);
        callbackAdded = false;
    }

    bool callbackAdded = false;

    /// <summary>
    /// The tag added here is what OnAttackKilled checks to recognise kills made by a coin.
    /// </summary>
    protected override Bullet FireProjectile(Direction direction)
    {
        if (lootManager == null) { lootManager = Manager.Get<LootManager>(); }

        Bullet victimiser = base.FireProjectile(direction);
        if (victimiser == null) { return null; }

        victimiser.SetColliderStretchSetting(ColliderStretchSetting.General);
        victimiser.Tags.Clear();
        victimiser.SetColor(colourManager.GetGeneralAbilityColour());
        victimiser.Tags.Add(COIN_FLIP_TAG);

        // With bank notes enabled, the coin sprite is hidden and the first child object is shown
        // instead.
        if (runManager.CharacterSheet.CoinsAreBankNotes) {
            victimiser.GetComponent<SpriteRenderer>().enabled = false;
            victimiser.transform.GetChild(0).gameObject.SetActive(true);
        }
        
        // Example: casting north with upgrade B excludes north first, so the two extra coins take
        // two other distinct directions. The recursive calls see resolvingHighStakes as true and
        // fire only their own coin.
        if (runManager.CharacterSheet.HasAbilityUpgradeB && !resolvingHighStakes) {
            resolvingHighStakes = true;
            List<Direction> directionsToNotFire = new List<Direction>();
            directionsToNotFire.Add(direction);
            for (int i = 0; i < HIGH_STAKES_EXTRA_SHOTS; i++) {
                Direction randomDirection = InputManager.GetRandomDirection(directionsToNotFire);
                directionsToNotFire.Add(randomDirection);

                FireProjectile(randomDirection);
            }
        }

        return victimiser;
    }

    /// <summary>
    /// This listens to every attack kill in combat, so the tag check filters down to coin kills.
    /// </summary>
    private void OnAttackKilled(Attack attack, Unit unit)
    {
        if (unit.Dead && attack.Tags.Contains(COIN_FLIP_TAG)) {
            int numberOfCoins = 1;
            // Each coin kill adds 0.01 Luck. The amount is also recorded so that OnNightComplete
            // can remove it.
            if (runManager.CharacterSheet.HasAbilityUpgradeA) {
                runManager.CharacterSheet.Luck += VENTURE_CAPITAL_EXTRA_LUCK;
                luckAddedThisNight += VENTURE_CAPITAL_EXTRA_LUCK;
            }
            // numberOfCoins is 1, so one gold coin is dropped. Its scale matches the x scale of
            // the coin attack.
            for (int i = 0; i < numberOfCoins; i++) {
                LootObject loot = lootManager.AddGoldCoinToLocation(unit.transform.position);
                loot.transform.localScale = Vector3.one * attack.transform.localScale.x;
                // The first dropped coin starts collecting immediately with an InOutExpo ease.
                if (i == 0) {
                    loot.BeginCollectInstantly();
                    loot.SetEase(Ease.InOutExpo);
                }
            }
            ProcAbility();
        }
    }
}
