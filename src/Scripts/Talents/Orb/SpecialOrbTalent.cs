/*
 * Base for orb talents that give some of the player's orbitals a special tag and effect. As
 * orbitals are created, the first untagged one in a group starts the picking of slots spread
 * across the orbital count. The picks are recorded in the player's shared AssignedSpecialTags
 * array, so different special talents claim different orbitals. Orbitals created in those slots
 * get the tag and the subclass effect, and tagged orb hits on enemies must pass a chance roll
 * before OnSpecialOrbHit runs.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SpecialOrbTalent : OrbTalent
{
    /// <summary>
    /// GroupIndex values of the orbitals this talent claimed in the current group; cleared when an
    /// orbital with index 0 is created.
    /// </summary>
    private List<int> specialOrbIndices = new List<int>();

    /// <summary>
    /// Extra special orbs for the current night, added to orbCountIncrease the next time slots are
    /// picked, and reset to 0 when the night completes.
    /// </summary>
    public int AdditionalOrbsToEnhanceThisNight;

    protected abstract string SpecialOrbTag { get; }

    protected abstract void AddSpecialToEffect(Attack orbital);

    public virtual float ProcChance => 0.5f;

    private void EstablishSpecialOrbIndices(int base_index)
    {
        var orbital_count = runManager.CharacterSheet.OrbitalCount;
        int GetNextFreeIndex(int start_index)
        {
            // Scans from slot 0 upward and returns the first empty slot, or logs an error and
            // returns -1 when every slot is taken.
            for (int i = 0; i < orbital_count; i++)
            {
                var read_index = (i) % orbital_count;
                if (string.IsNullOrEmpty(this.playerUnit.AssignedSpecialTags[read_index]))
                {
                    return read_index;
                }
            }
            Debug.LogError("No index could be found for: " + this.SpecialOrbTag);
            return -1;
        }
        // empty special orb tags
        if (this.playerUnit.AssignedSpecialTags == null || this.playerUnit.AssignedSpecialTags.Length != orbital_count)
        {
            // A new array replaces any array whose length differs from the orbital count, which
            // throws away every talent's earlier claims.
            this.playerUnit.AssignedSpecialTags = new string[orbital_count];
        }

        var number_of_special_orbs = this.orbCountIncrease + AdditionalOrbsToEnhanceThisNight;
        for (int i = 0; i < number_of_special_orbs; i++)
        {
            // Integer spacing spreads the picks: 8 orbitals and 4 special orbs from base 0 give
            // offsets 0, 2, 4 and 6.
            var offset = i == 0 ? 0 : (orbital_count * i) / (number_of_special_orbs);
            var read_index = base_index + offset;
            // Slots past the end of the array are skipped rather than wrapped around, so fewer
            // orbs may be claimed.
            if (read_index < this.playerUnit.AssignedSpecialTags.Length)
            {
                if (!string.IsNullOrEmpty(this.playerUnit.AssignedSpecialTags[read_index]))
                {
                    read_index = GetNextFreeIndex(read_index);
                }
                if (read_index != -1)
                {
                    this.playerUnit.AssignedSpecialTags[read_index] = this.SpecialOrbTag;
                    this.specialOrbIndices.Add(read_index);
                }
            }
        }
    }

    protected virtual void OnSpecialOrbHit(Attack attack, EnemyUnit enemy) => this.ProcTalent();

    public override void Equip()
    {
        base.Equip();
        this.combatManager.OnAttackHitEnemy.AddListener(new UnityEngine.Events.UnityAction<Attack, Unit>(this.OnAttackHitEnemy));
        this.playerUnit.OnOrbitalCreated.AddListener(new UnityEngine.Events.UnityAction<Attack>(this.OnOrbitalCreated));
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnNightComplete));
    }

    private void OnNightComplete()
    {
        this.AdditionalOrbsToEnhanceThisNight = 0;
    }

    private void OnAttackHitEnemy(Attack attack, Unit enemy)
    {
        if (!attack.IsOrb)
        {
            return;
        }
        if (!attack.Tags.Contains(this.SpecialOrbTag))
        {
            return;
        }

        var enemy_unit = enemy as EnemyUnit;
        if (enemy_unit == null)
        {
            return;
        }

        // The hit continues only when the roll is at or above ProcChance.
        if (UnityEngine.Random.value < this.ProcChance)
        {
            return;
        }

        this.OnSpecialOrbHit(attack, enemy_unit);
    }

    private void OnOrbitalCreated(Attack orbital)
    {
        var orbital_index = orbital.GroupIndex;
        if (orbital_index == 0)
        {
            this.specialOrbIndices.Clear();
        }
        if (orbital.Tags.Count == 0 && this.specialOrbIndices.Count == 0)
        {
            this.EstablishSpecialOrbIndices(orbital_index);
        }
        if (!this.specialOrbIndices.Contains(orbital_index))
        {
            return;
        }
        orbital.Tags.Add(this.SpecialOrbTag);
        this.AddSpecialToEffect(orbital);
    }
}
