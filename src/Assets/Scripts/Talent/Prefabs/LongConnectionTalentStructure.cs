/*
 * Builds a fixed layout on the default talent: a short stem with branches, then three vertical
 * columns with links to the right. Each call passes count 1, a one-entry offset list and false for
 * the criss-cross rule, so it connects one talent at parent position plus that offset, reusing any
 * talent already there; [0] picks it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LongConnectionTalentStructure : SpillTalentStructure {
    public override void Generate() {
        // Places DefaultTalent, which every connection below starts from.
        base.Generate();

        // second part - all three are long lines

        var a = AddConnectionsToTalent(DefaultTalent, 1, new List<Vector2>() {
        TalentStructure.CardinalUpOffset
            }, false);
        var b = AddConnectionsToTalent(DefaultTalent, 1, new List<Vector2>() {
        TalentStructure.CardinalLeftOffset
            }, false);
        var c = AddConnectionsToTalent(DefaultTalent, 1, new List<Vector2>() {
        TalentStructure.CardinalRightOffset
            }, false);

        // Because a is one step up, d sits three up-steps above DefaultTalent, and g and h sit two
        // steps to either side of d.
        var d = AddConnectionsToTalent(a[0], 1, new List<Vector2>() {
        TalentStructure.CardinalUpOffset * 2,
            }, false);
        var e = AddConnectionsToTalent(a[0], 1, new List<Vector2>() {
        TalentStructure.CardinalUpOffset + TalentStructure.CardinalRightOffset
            }, false);
        var f = AddConnectionsToTalent(a[0], 1, new List<Vector2>() {
        TalentStructure.CardinalUpOffset + TalentStructure.CardinalLeftOffset
            }, false);

        var g = AddConnectionsToTalent(d[0], 1, new List<Vector2>() {
        TalentStructure.CardinalLeftOffset * 2,
            }, false);
        var h = AddConnectionsToTalent(d[0], 1, new List<Vector2>() {
        TalentStructure.CardinalRightOffset * 2,
            }, false);

        var i = AddConnectionsToTalent(g[0], 1, new List<Vector2>() {
        TalentStructure.CardinalLeftOffset + TalentStructure.CardinalDownOffset
            }, false);
        var j = AddConnectionsToTalent(h[0], 1, new List<Vector2>() {
        TalentStructure.CardinalRightOffset + TalentStructure.CardinalDownOffset
            }, false);

        // Columns rise from d, g and h, which lie on one row at d's height.
        List<Talent> end_results = new List<Talent>() {
            d[0],
            g[0],
            h[0],
        };

        foreach (var result in end_results) {
            var currentTalent = result;
            for (int travel_up = 0; travel_up < 10; travel_up++) {
                var mid = AddConnectionsToTalent(currentTalent, 1, new List<Vector2>() {
                    TalentStructure.CardinalUpOffset
                }, false);
                // Side links start at the third step (travel_up 2) and attach to the talent below
                // the new step, giving eight per column.
                if (travel_up > 1) {
                    var side = AddConnectionsToTalent(currentTalent, 1, new List<Vector2>() {
                        TalentStructure.CardinalRightOffset
                    }, false);
                }

                // Moving to the new upper talent makes the next iteration extend the column by one
                // step.
                currentTalent = mid[0];
            }
        }
    }
}
