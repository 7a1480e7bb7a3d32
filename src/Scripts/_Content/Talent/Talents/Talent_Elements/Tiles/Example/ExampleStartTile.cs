/// <summary>
/// Starting tile of the "Example" group. After the base extension, Extend adds one-step straights
/// from the base talent ahead and at -90 and 90. The forward one gets a two-step straight plus
/// corners toward both sides. That straight branches two-step straights at -90 and 90, each
/// continued by a corner with 180 as its second angle. Extents go ahead of the straight and at
/// those two corners, and the base placement is returned.
/// </summary>
public class ExampleStartTile : TalentTile
{
    public override string TileGroupID => "Example";

    public override bool IsStartingTile => true;

    public ExampleStartTile(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        var base_talent_placement = base.Extend(base_talent, direction);

        var top = TryAddStraightConnectingTalent(base_talent, 0, 1);
        TryAddStraightConnectingTalent(base_talent, -90, 1);
        TryAddStraightConnectingTalent(base_talent, 90, 1);

        var straight = TryAddStraightConnectingTalent(top, 0, 2);
        TryAddCornerConnectingTalent(top, 0, -90);
        TryAddCornerConnectingTalent(top, 0, 90);

        var left = TryAddStraightConnectingTalent(straight, -90, 2);

        var right = TryAddStraightConnectingTalent(straight, 90, 2);

        var corner_right = TryAddCornerConnectingTalent(left, -90, 180);
        var corner_left = TryAddCornerConnectingTalent(right, 90, 180);

        TryAddExtent(straight, 0);
        TryAddExtent(corner_right, -90);
        TryAddExtent(corner_left, 90);

        return base_talent_placement;
    }
}
