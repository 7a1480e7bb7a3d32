/// <summary>
/// Non-starting "Set1" tile made of one-step straights and corners, after the base talent's primary
/// direction is set to -90. One branch from a step ahead of the base goes one step at -90, turns a
/// corner and takes another -90 step. A further step ahead gets primary direction -90 and forks
/// three ways: two steps at 90; a corner toward -90 with a step at -90 and one ahead; and a corner
/// toward 90, paired with the -90 one as a T-piece. Another step off the first corner is added
/// unkept. Four extents follow: -90, 90, and two at 0.
/// </summary>
public class Set1BodyTile3 : TalentTile
{
    public override string TileGroupID => "Set1";

    public override bool IsStartingTile => false;

    public Set1BodyTile3(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        var base_talent_placement = base.Extend(base_talent, direction);

        TrySetTalentPrimaryConnectionDirection(base_talent, -90);
        var left = TryAddStraightConnectingTalent(base_talent, 0, 1);
        var left_top = TryAddStraightConnectingTalent(left, -90, 1);
        var last_placed = TryAddCornerConnectingTalent(left_top, 0, -90);
        var left_top_extent = TryAddStraightConnectingTalent(last_placed, -90, 1);

        var right_1 = TryAddStraightConnectingTalent(left, 0, 1);
        TrySetTalentPrimaryConnectionDirection(right_1, -90);
        var right = TryAddStraightConnectingTalent(right_1, 90, 1);
        var right_top = TryAddStraightConnectingTalent(right, 90, 1);

        var right_bottom = TryAddCornerConnectingTalent(right_1, 0, -90);

        var right_bottom_extent = TryAddStraightConnectingTalent(right_bottom, -90, 1);
        var right_bottom_bottom_extent = TryAddStraightConnectingTalent(right_bottom_extent, 0, 1);

        var right_bottom_up = TryAddCornerConnectingTalent(right_1, 0, 90);
        TryAddTPieceConnectionPair(right_1, right_bottom_up, right_bottom);
        var right_bottom_up_extent = TryAddStraightConnectingTalent(right_bottom_up, 0, 1);

        TryAddStraightConnectingTalent(last_placed, 0, 1);

        TryAddExtent(left_top_extent, -90);
        TryAddExtent(right_top, 90);
        TryAddExtent(right_bottom_bottom_extent, 0);
        TryAddExtent(right_bottom_up_extent, 0);

        return base_talent_placement;
    }
}
