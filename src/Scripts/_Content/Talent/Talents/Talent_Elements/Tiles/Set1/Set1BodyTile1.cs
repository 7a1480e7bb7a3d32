/// <summary>
/// Non-starting "Set1" tile built from forks. After the base extension, Extend sets the base
/// talent's primary connection direction to -90, then adds corners toward -90 and 90 and joins them
/// as a T-piece pair. The left corner gets a corner and a two-step straight, joined the same way. A
/// third pair joins a corner off that straight with a two-step straight from the right corner.
/// Extents are marked at -90, 90 and 0.
/// </summary>
public class Set1BodyTile1 : TalentTile
{
    public override string TileGroupID => "Set1";

    public override bool IsStartingTile => false;

    public Set1BodyTile1(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        var base_talent_placement = base.Extend(base_talent, direction);

        TrySetTalentPrimaryConnectionDirection(base_talent, -90);
        var left = TryAddCornerConnectingTalent(base_talent, 0, -90);
        var right = TryAddCornerConnectingTalent(base_talent, 0, 90);
        TryAddTPieceConnectionPair(base_talent, left, right);

        TrySetTalentPrimaryConnectionDirection(left, -90);
        var left_up = TryAddCornerConnectingTalent(left, 0, -90);
        TrySetTalentPrimaryConnectionDirection(left_up, -90);
        var right_up = TryAddCornerConnectingTalent(right, 0, 90);

        var left_bottom = TryAddStraightConnectingTalent(left, 0, 2);
        TryAddTPieceConnectionPair(left, left_up, left_bottom);
        var right_bottom = TryAddStraightConnectingTalent(right, 0, 2);
        var right_bottom_up = TryAddCornerConnectingTalent(left_bottom, 0, 90);
        TryAddCornerConnectingTalent(right_bottom, 0, -90);
        TryAddTPieceConnectionPair(left_bottom, right_bottom_up, right_bottom);

        TryAddExtent(left_up, -90);
        TryAddExtent(right_up, 90);
        TryAddExtent(right_bottom_up, 0);

        return base_talent_placement;
    }
}
