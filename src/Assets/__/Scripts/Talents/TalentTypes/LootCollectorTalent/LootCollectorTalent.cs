/*
 * Shared base for collector talents. Subclasses supply the loot name, base chance and DropLoot,
 * while this class computes the effective chance and builds both descriptions. Once Equip has
 * subscribed it, it rolls a drop whenever an enemy is killed or a qualifying trap or rune attack
 * is destroyed. Equip and Unequip add and remove the same two listeners, so they must be paired.
 */
using UnityEngine;

public abstract class LootCollectorTalent : Talent
{
    /// <summary>
    /// Minimum gap in seconds between drops on the kill path.
    /// </summary>
    private const float INTERNAL_COOLDOWN = 1f;
    /// <summary>
    /// Time.time of the last successful drop from either path; it is 0 until the first drop.
    /// </summary>
    private float lastProcTime;

    public abstract string LootName { get; }
    public abstract float BaseDropChance { get; }

    protected abstract void DropLoot( Vector3 position );

    public float DropChance
    {
        get
        {
            if ( runManager == null )
            {
                // we are in the talent tree focus panel, doesn't matter what we display here
                return BaseDropChance;
            }

            // The flat increase is added before the multiplier: base 0.03, increase 0.02 and
            // multiplier 1.5 give (0.03 + 0.02) × 1.5 = 0.075, shown as 7.5%.
            return ( BaseDropChance + runManager.CharacterSheet.CollectorProcChanceIncrease ) * runManager.CharacterSheet.CollectorProcChanceMultiplier;
        }
    }

    public override string Description
    {
        get
        {
            return "Enemies have a " + ( DropChance * 100f ).ToString() + "% chance to drop a " + LootName + " when killed " + AdditionalInfo;
        }
    }

    protected override string GetLocalizedDescription()
    {
        string key = "Talent-LootCollector-Description";
        string template = Manager.Get<LocalizationManager>().GetLocalizedValue( key );
        // Spaces are removed to form the key, so "Clover Candy" looks up
        // "General-Loot-CloverCandy".
        string dropName = Manager.Get<LocalizationManager>().GetLocalizedValue( "General-Loot-" + LootName.Replace( " ", "" ) );

        // Template arguments are 0 for the percentage, 1 for the localized loot name and 2 for the
        // subclass suffix.
        return string.Format( template, 100f * DropChance, dropName, GetSuffix() );
    }

    public override string Enhancement
    {
        get
        {
            string key = "Talent-LootCollector-Enhancement";
            string template = Manager.Get<LocalizationManager>().GetLocalizedValue( key );
            string dropName = Manager.Get<LocalizationManager>().GetLocalizedValue( "General-Loot-" + LootName.Replace( " ", "" ) );

            return string.Format( template, dropName );
        }
    }

    protected virtual string AdditionalInfo
    {
        get
        {
            return "";
        }
    }

    public override void Equip()
    {
        levelManager.OnEnemyKilled.AddListener( OnEnemyKilled );
        combatManager.OnAttackDestroyed.AddListener( OnAttackDestroyed );
    }

    public override void Unequip()
    {
        levelManager.OnEnemyKilled.RemoveListener( OnEnemyKilled );
        combatManager.OnAttackDestroyed.RemoveListener( OnAttackDestroyed );
    }

    private void OnEnemyKilled( Unit enemy )
    {
        // Kills within one second of the last drop are ignored; for example, a drop at 10.0 s
        // blocks kills until 11.0 s.
        if ( Time.time - lastProcTime < INTERNAL_COOLDOWN )
        {
            return;
        }

        // Random.value lies in [0, 1], so the drop goes ahead with about DropChance probability,
        // and always once DropChance reaches 1.
        if ( Random.value > DropChance )
        {
            return;
        }

        ProcTalent();

        DropLoot( enemy.transform.position );

        lastProcTime = Time.time;
    }

    private void OnAttackDestroyed( Attack attack )
    {
        // Continues only when HasMysteryEgg is set and the attack is tagged Trap, or
        // HasTranslation is set and it is tagged Rune. This path skips the cooldown check but
        // still stamps lastProcTime.
        if ( ( !runManager.CharacterSheet.HasMysteryEgg || !attack.Tags.Contains( "Trap" ) )
            && ( !runManager.CharacterSheet.HasTranslation || !attack.Tags.Contains( "Rune" ) ) )
        {
            return;
        }

        if ( Random.value > DropChance )
        {
            return;
        }

        ProcTalent();

        DropLoot( attack.transform.position );

        lastProcTime = Time.time;
    }
}
