/// <summary>
/// Non-starting "Set1" tile. Extend chains one-step straights ahead of the base talent. The first
/// gets a one-step branch at -90. The second gets a two-step straight beyond it and, after its
/// primary connection direction is set to 0, a corner. A corner off the first continues into a
/// two-step straight at 90 and a second corner, and those two are joined as a T-piece pair. Four
/// extents are marked: -90 twice, 90 and 0.
/// </summary>
public class Set1BodyTile2 : TalentTile
{
    public override string TileGroupID => "Set1";

    public override bool IsStartingTile => false;

    public Set1BodyTile2(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        var base_talent_placement = base.Extend(base_talent, direction);

        var straight_1 = TryAddStraightConnectingTalent(base_talent, 0, 1);

        var left = TryAddStraightConnectingTalent(straight_1, -90, 1);

        var straight_2 = TryAddStraightConnectingTalent(straight_1, 0, 1);
        var extent = TryAddStraightConnectingTalent(straight_2, 0, 2);

        TrySetTalentPrimaryConnectionDirection(straight_2, 0);
        var straight_2_corner = TryAddCornerConnectingTalent(straight_2, 0, -90);

        var left_bottom_corner = TryAddCornerConnectingTalent(straight_1, 0, 90);
        var left_bottom = TryAddStraightConnectingTalent(left_bottom_corner, 90, 2);

        var left_bottom_corner_2 = TryAddCornerConnectingTalent(left_bottom_corner, 0, 90);
        TryAddTPieceConnectionPair(left_bottom_corner, left_bottom_corner_2, left_bottom);

        TryAddExtent(left, -90);
        TryAddExtent(straight_2_corner, -90);
        TryAddExtent(left_bottom, 90);
        TryAddExtent(extent, 0);

        return base_talent_placement;
    }
}
