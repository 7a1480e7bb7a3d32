using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A talent structure which grows by connecting talents at random offsets
/// </summary>
public abstract class SpillTalentStructure : TalentStructure {
    /// <summary>
    /// Static, so shared by every spill structure; Initialise clears it before refilling so
    /// repeated calls do not duplicate entries.
    /// </summary>
    public static List<Vector2> PossibleOffsets = new List<Vector2>();

    protected const int TALENT_TREE_DEPTH = 35;
    protected const int MAX_TALENT_BRANCHES = 3;

    /// <summary>
    /// The probability to reconnect to an already existing talent
    /// </summary>
    public const float RECONNECT_PROBABILITY = 1f;

    public override void Initialise() {
        base.Initialise();

        PossibleOffsets.Clear();
        PossibleOffsets.AddRange(CardinalOffsets);
        PossibleOffsets.AddRange(CornerOffsets);
    }

    public override void Generate() {
        base.Generate();

        AddDefaultTalent();
    }

    /// <summary>
    /// How many branches should each parent have
    /// </summary>
    /// <param name="root"></param>
    /// <returns></returns>
    protected virtual int GetBranchCountForTalent(Talent root) {
        // The int overload excludes the upper bound, so this yields 1 to MAX_TALENT_BRANCHES
        // inclusive.
        return Random.Range(1, MAX_TALENT_BRANCHES + 1);
    }

    /// <summary>
    /// Generate new branches from the given root parent
    /// </summary>
    /// <param name="root"></param>
    /// <param name="branches"></param>
    protected List<Talent> GenerateBranches(Talent root, int branches) {
        return AddConnectionsToTalent(root, branches);
    }

    /// <summary>
    /// Add a new connection with some offsets
    /// </summary>
    /// <param name="talent"></param>
    /// <param name="count"></param>
    /// <param name="possible_offsets"></param>
    /// <param name="respect_criss_cross_rule"></param>
    /// <returns></returns>
    public List<Talent> AddConnectionsToTalent(Talent talent, int count, List<Vector2> possible_offsets = null, bool respect_criss_cross_rule = true) {
        // create offsets
        List<Vector2> offsets = new List<Vector2>();
        if(possible_offsets == null) {
            // Copy, because picked offsets are removed below and the shared list must stay intact;
            // a caller's own list is mutated.
            possible_offsets = PossibleOffsets.ToList();
        }

        for (int i = 0; i < count; i++) {
            // Each pick removes an offset, so asking for more than remain logs an error per extra
            // pass and returns fewer talents.
            if(possible_offsets.Count <= 0) {
                Debug.LogError("Ran out of possible offsets for talent");
                continue;
            }

            var u = possible_offsets[Random.Range(0, possible_offsets.Count)];

            bool potential_cross = false;
            // A corner offset counts as a criss-cross when the neighbour at CardinalOffsets[2],
            // signed by u.x, already links along the mirrored diagonal.
            if (u.x != 0 && u.y != 0) {
                // corner offset, do cross corner rule
                var new_offset = new Vector2(-u.x, u.y);
                var t = CardinalOffsets[2] * Mathf.Sign(u.x);
                Talent side_talent = GetTalentAtPosition(talent.Position + t);
                if (side_talent != null) {
                    Talent temp = GetTalentAtPosition(side_talent.Position + new_offset);
                    if (temp != null) {
                        if (side_talent.IsConnectedToTalent(temp)) {
                            potential_cross = true;
                        }
                    }
                }
            }

            if (!potential_cross || !respect_criss_cross_rule) {
                if (!TalentExistsAtPosition(talent.Position + u)) {
                    offsets.Add(u);
                } else {
                    // reconnect
                    if (Random.value <= RECONNECT_PROBABILITY) {
                        offsets.Add(u);
                    }
                }
            }

            possible_offsets.Remove(u);
        }

        return AddConnectionsToTalent(talent, offsets);
    }

    public List<Talent> AddConnectionsToTalent(Talent talent, List<Vector2> offsets) {
        List<Talent> talents = new List<Talent>();
        for (int i = 0; i < offsets.Count; i++) {
            Vector2 p = talent.Position + offsets[i];

            // An existing talent at the spot is reused and linked, not duplicated; it is still
            // returned, in offset order.
            Talent t = GetTalentAtPosition(p);
            if (t == null) { // add a new talent
                t = AddRandomTalent(p);
            }

            talent.ConnectToTalent(t);
            talents.Add(t);
        }

        return talents;
    }
}
