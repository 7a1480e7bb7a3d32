/*
 * Grows a tree up from the default talent over 35 generations; each generation's new talents
 * parent the next, and higher parents more often spread in any direction instead of only upward.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TreeTalentStructure : SpillTalentStructure {
    public override void Generate() {
        base.Generate();

        // generate the branches from the base
        List<Talent> current_talents = AddConnectionsToTalent(DefaultTalent, UpwardsOffsets);

        for (int j = 0; j < TALENT_TREE_DEPTH; j++) {
            // for each (new) parent
            List<Talent> new_talents = new List<Talent>();
            for (int i = 0; i < current_talents.Count; i++) {
                var p = current_talents[i];

                // generate new children, depending on the current structure
                var count = GetBranchCountForTalent(p);
                float r = 0;
                // Above y 354 (a quarter of 1416) the chance rises linearly, e.g. y 708 gives (708
                // - 354) / 1416 = 0.25; below it r stays 0, so growth is only upward.
                if (p.Position.y >= 1416 * 0.25f) {
                    r = (p.Position.y - 1416 * 0.25f) / 1416f;
                }

                if (Random.value < r) {
                    new_talents.AddRange(GenerateBranches(p, count));
                } else {
                    // A copy is passed because picked offsets are removed from the list.
                    new_talents.AddRange(AddConnectionsToTalent(p, count, UpwardsOffsets.ToList()));
                }
            }

            current_talents = new_talents;
        }
    }
}
