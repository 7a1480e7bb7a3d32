/// <summary>
/// Non-starting tile in the "Example" group. Extend runs the base extension and adds a two-step
/// straight off the base talent, then branches two-step straights from it ahead and at -90 and 90.
/// It marks extents at those three ends and returns the base placement.
/// </summary>
public class ExampleBodyTile : TalentTile
{
    public override string TileGroupID => "Example";

    public override bool IsStartingTile => false;

    public ExampleBodyTile(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        var base_talent_placement = base.Extend(base_talent, direction);

        var straight = TryAddStraightConnectingTalent(base_talent, 0, 2);
        var left = TryAddStraightConnectingTalent(straight, -90, 2);
        var right = TryAddStraightConnectingTalent(straight, 90, 2);
        var extent_bottom = TryAddStraightConnectingTalent(straight, 0, 2);

        TryAddExtent(extent_bottom, 0);
        TryAddExtent(left, -90);
        TryAddExtent(right, 90);

        return base_talent_placement;
    }
}
