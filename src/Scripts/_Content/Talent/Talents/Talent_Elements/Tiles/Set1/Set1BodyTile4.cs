/// <summary>
/// Non-starting "Set1" tile. After the base extension and a primary direction of -90 on the base
/// talent, Extend adds corners to both sides, joined as a T-piece pair. The left corner gets a
/// two-step straight at -90. The right corner runs two steps ahead, then branches two steps at 90
/// and one at -90. That -90 piece gets direction -90 and paired corners. Its lower corner continues
/// one step at 90, then one ahead. Its upper corner gets a step ahead, then direction 0 and a
/// corner with angles 180 and -90, then a -90 step. Five extents: -90 twice, 90, and 0 twice.
/// </summary>
public class Set1BodyTile4 : TalentTile
{
    public override string TileGroupID => "Set1";

    public override bool IsStartingTile => false;

    public Set1BodyTile4(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        var base_talent_placement = base.Extend(base_talent, direction);

        TrySetTalentPrimaryConnectionDirection(base_talent, -90);
        var left = TryAddCornerConnectingTalent(base_talent, 0, -90);
        var left_top = TryAddStraightConnectingTalent(left, -90, 2);

        var right = TryAddCornerConnectingTalent(base_talent, 0, 90);
        TryAddTPieceConnectionPair(base_talent, left, right);
        var right_bottom = TryAddStraightConnectingTalent(right, 0, 2);
        var right_bottom_right = TryAddStraightConnectingTalent(right_bottom, 90, 2);
        var right_bottom_left = TryAddStraightConnectingTalent(right_bottom, -90, 1);

        TrySetTalentPrimaryConnectionDirection(right_bottom_left, -90);
        var right_bottom_left_top = TryAddCornerConnectingTalent(right_bottom_left, 0, -90);
        var right_bottom_left_bottom = TryAddCornerConnectingTalent(right_bottom_left, 0, 90);
        TryAddTPieceConnectionPair(right_bottom_left, right_bottom_left_top, right_bottom_left_bottom);
        var right_bottom_left_bottom_left = TryAddStraightConnectingTalent(right_bottom_left_bottom, 90, 1);
        var right_bottom_left_bottom_left_left = TryAddStraightConnectingTalent(right_bottom_left_bottom_left, 0, 1);

        var right_bottom_left_top_left = TryAddStraightConnectingTalent(right_bottom_left_top, 0, 1);
        TrySetTalentPrimaryConnectionDirection(right_bottom_left_top, 0);
        var right_bottom_left_top_bottom_corner = TryAddCornerConnectingTalent(right_bottom_left_top, 180, -90);
        var right_bottom_left_top_bottom_left = TryAddStraightConnectingTalent(right_bottom_left_top_bottom_corner, -90, 1);

        TryAddExtent(left_top, -90);
        TryAddExtent(right_bottom_left_top_bottom_left, -90);
        TryAddExtent(right_bottom_right, 90);
        TryAddExtent(right_bottom_left_bottom_left_left, 0);
        TryAddExtent(right_bottom_left_top_left, 0);

        return base_talent_placement;
    }
}
