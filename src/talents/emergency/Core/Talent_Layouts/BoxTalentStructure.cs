/*
 * Builds the talent layout outward in generations on top of the base spill layout. The default
 * talent first gets its cardinal connections, then 35 passes each grow branches from the talents
 * made in the pass before.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxTalentStructure : SpillTalentStructure
{
    public override void Generate()
    {
        base.Generate();

        int boxes = 35;

        var cardinalsOnly = TalentStructure.CardinalOffsets;
        var all_talent_positions = AddConnectionsToTalent(DefaultTalent, cardinalsOnly);

        for (int j = 0; j < boxes; j++)
        {
            var new_talent_list = new List<Talent>();
            for (int i = 0; i < all_talent_positions.Count; i++)
            {
                var talent = all_talent_positions[i];
                var branches = GetBranchCountForTalent(talent);
                new_talent_list.AddRange(GenerateBranches(talent, branches));

            }
            // Only this pass's new talents seed the next pass, so a talent that already branched
            // never branches again.
            all_talent_positions = new_talent_list;
        }
    }

    public BoxTalentStructure()
    {
    }
}
