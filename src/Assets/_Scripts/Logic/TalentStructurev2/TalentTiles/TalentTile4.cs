/*
 * Defines concrete tile shapes: one body tile and several starting tiles in the Set1 group, plus
 * one starting tile in Set1Excluded. Each Extend override calls base.Extend first so the
 * placement, extend direction and base talent are set. It then lays out talents by rotation
 * relative to that direction: 0 is forward, 90 a quarter turn along North, East, South, West, and
 * -90 the opposite turn. Each step builds on a talent from an earlier step, so a rejected
 * placement returns null, every step built on it returns null too, and TryAddExtent skips it.
 */
using UnityEngine;


public class Set1BodyTile5 : TalentTile
{
    public override string TileGroupID => "Set1";
    public override bool IsStartingTile => false;
    public Set1BodyTile5(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        TilePlacement placement = base.Extend(base_talent, direction);

        // Turns the base talent a quarter counter-clockwise from the extend direction; base.Extend
        // only records the direction and leaves the base talent's own direction as it was.
        TrySetTalentPrimaryConnectionDirection(base_talent, -90);

        // These are diagonal steps forward-left and forward-right; extending North, they are up
        // plus left and up plus right.
        Talent base_left = TryAddCornerConnectingTalent(base_talent, 0, -90);
        Talent base_right = TryAddCornerConnectingTalent(base_talent, 0, 90);
        
        // Joins the base talent and both corners into a triangle and records the corner pair on
        // the base talent.
        TryAddTPieceConnectionPair(base_talent, base_left, base_right);

        
        // This runs after base_left exists because adding it set its direction to the extend
        // direction.
        TrySetTalentPrimaryConnectionDirection(base_left, -90);
        Talent left_dogleg = TryAddCornerConnectingTalent(base_left, 0, -90);
        // Each side forms a dogleg: a diagonal outward, one step forward, then one step outward
        // for the side extent.
        Talent left_dogleg_straight = TryAddStraightConnectingTalent(left_dogleg, 0, 1);
        Talent left_dogleg_extent = TryAddStraightConnectingTalent(left_dogleg_straight, -90, 1);
        
        TrySetTalentPrimaryConnectionDirection(base_right, -90);
        Talent right_dogleg = TryAddCornerConnectingTalent(base_right, 0, 90);
        Talent right_dogleg_straight = TryAddStraightConnectingTalent(right_dogleg, 0, 1);
        Talent right_dogleg_extent = TryAddStraightConnectingTalent(right_dogleg_straight, 90, 1);
        
        // Each dogleg goes two steps back toward the centre, and the left result then goes two
        // steps forward to reach the middle extent.
        Talent left_extent = TryAddStraightConnectingTalent(left_dogleg_straight, 90, 2);
        Talent right_extent = TryAddStraightConnectingTalent(right_dogleg_straight, -90, 2);
        
        Talent mid_extent = TryAddStraightConnectingTalent(left_extent, 0, 2);

        // Each extent is recorded with the direction it was built toward: left, right and forward.
        TryAddExtent(left_dogleg_extent, -90);
        TryAddExtent(right_dogleg_extent, 90);
        TryAddExtent(mid_extent, 0);
        return placement;
    }
}

public class Set1StartTile1 : TalentTile
{
    public override string TileGroupID => "Set1";
    public override bool IsStartingTile => true;
    public Set1StartTile1(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        TilePlacement placement = base.Extend(base_talent, direction);
        TrySetTalentPrimaryConnectionDirection(base_talent, -90);

        // base_right lies two steps forward and base_left two steps counter-clockwise of the base
        // talent.
        Talent base_right = TryAddStraightConnectingTalent(base_talent, 0, 2);
        Talent base_left = TryAddStraightConnectingTalent(base_talent, -90, 2);

        Talent extent_left = TryAddStraightConnectingTalent(base_right, -90, 2);
        TryAddStraightConnectingTalent(base_left, 0, 2);
        
        Talent extent_left_stragith = TryAddStraightConnectingTalent(extent_left, 0, 1);
        Talent extent_right = TryAddStraightConnectingTalent(base_right, 90, 2);

        // One step forward from base_right, then diagonals forward-left and forward-right from
        // there give two forward-facing extents.
        Talent right_dogleg_straight = TryAddStraightConnectingTalent(base_right, 0, 1);
        Talent right_down_corner = TryAddCornerConnectingTalent(right_dogleg_straight, 0, -90);
        Talent right_up_corner = TryAddCornerConnectingTalent(right_dogleg_straight, 0, 90);

        TryAddExtent(extent_left_stragith, -90);
        TryAddExtent(extent_right, 90);
        TryAddExtent(right_down_corner, 0);
        TryAddExtent(right_up_corner, 0);

        return placement;
    }
}

public class Set1StartTile2 : TalentTile
{
    public override string TileGroupID => "Set1";
    public override bool IsStartingTile => true;
    public Set1StartTile2(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        TilePlacement placement = base.Extend(base_talent, direction);

        // The left and right arms reach two steps out, and each ends one step forward in a side
        // extent.
        Talent base_left = TryAddStraightConnectingTalent(base_talent, -90, 2);
        Talent base_right = TryAddStraightConnectingTalent(base_talent, 90, 2);
        
        Talent iar_left = TryAddStraightConnectingTalent(base_left, 0, 1);
        Talent iar_right = TryAddStraightConnectingTalent(base_right, 0, 1);
        
        Talent mid_straight = TryAddStraightConnectingTalent(base_talent, 0, 1);

        // Diagonals off the forward step are recorded with directions 0 and 90.
        Talent mid_down_corner = TryAddCornerConnectingTalent(mid_straight, 0, -90);
        Talent mid_up_corner = TryAddCornerConnectingTalent(mid_straight, 0, 90);

        TryAddExtent(iar_left, -90);
        TryAddExtent(iar_right, 90);
        TryAddExtent(mid_down_corner, 0);
        TryAddExtent(mid_up_corner, 90);
        

        return placement;
    }
}

public class Set1StartTile3 : TalentTile
{
    public override string TileGroupID => "Set1";
    public override bool IsStartingTile => true;
    public Set1StartTile3(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        TilePlacement placement = base.Extend(base_talent, direction);
        
        // Forward one step, then one to each side. Rotation order in a corner doesn't matter
        // because the two offsets are summed, so (-90, 0) is left plus forward.
        Talent mid_straight = TryAddStraightConnectingTalent(base_talent, 0, 1);
        Talent left_straight = TryAddStraightConnectingTalent(mid_straight, -90, 1);
        Talent right_straight = TryAddStraightConnectingTalent(mid_straight, 90, 1);
        
        Talent left_corner = TryAddCornerConnectingTalent(left_straight, -90, 0);
        Talent right_corner = TryAddCornerConnectingTalent(right_straight, 90, 0);
        
        // Two more steps forward, then diagonals to each side give the two forward extents.
        Talent mid_b_straight = TryAddStraightConnectingTalent(mid_straight, 0, 2);
        
        Talent mid_extent_left = TryAddCornerConnectingTalent(mid_b_straight, -90, 0);
        Talent mid_extent_right = TryAddCornerConnectingTalent(mid_b_straight, 90, 0);

        TryAddExtent(left_corner, -90);
        TryAddExtent(right_corner, 90);
        TryAddExtent(mid_extent_left, 0);
        TryAddExtent(mid_extent_right, 0);

        return placement;
    }
}

public class Set1StartTile4 : TalentTile
{
    /// <summary>
    /// This tile uses its own group ID, unlike the other tiles here, which share Set1.
    /// </summary>
    public override string TileGroupID => "Set1Excluded";
    public override bool IsStartingTile => true;
    public Set1StartTile4(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        TilePlacement placement = base.Extend(base_talent, direction);
        
        // A diagonal forward-right, then one more step forward, gives the right-facing extent.
        Talent left_corner = TryAddCornerConnectingTalent(base_talent, 90, 0);
        Talent left_2_str = TryAddStraightConnectingTalent(left_corner, 0, 1);
        
        // Two steps left and a diagonal forward-left from the base form a T-piece with the base
        // talent.
        Talent up_straight = TryAddStraightConnectingTalent(base_talent, -90, 2);
        Talent middle_corner = TryAddCornerConnectingTalent(base_talent, -90, 0);
        
        TryAddTPieceConnectionPair(base_talent, up_straight, middle_corner);
        
        
        Talent up_1_str = TryAddStraightConnectingTalent(up_straight, -90, 1);
        Talent up_corner = TryAddCornerConnectingTalent(middle_corner, -90, 0);
        Talent up_2_corner = TryAddCornerConnectingTalent(up_corner, -90, 0);

        // One forward step from middle_corner becomes the forward extent.
        Talent down_straight = TryAddStraightConnectingTalent(middle_corner, 0, 1);

        TryAddExtent(left_2_str, 90);
        TryAddExtent(up_1_str, -90);
        TryAddExtent(down_straight, 0);
        

        return placement;
    }
}

public class Set1StartTile5 : TalentTile
{
    public override string TileGroupID => "Set1";
    public override bool IsStartingTile => true;
    public Set1StartTile5(TileTalentStructure tile_structure) : base(tile_structure)
    {
    }

    public override TilePlacement Extend(Talent base_talent, Direction direction)
    {
        TilePlacement placement = base.Extend(base_talent, direction);
        
        // Two steps right become the right-facing extent.
        Talent mid_b_straight = TryAddStraightConnectingTalent(base_talent, 90, 2);
        
        Talent right_corner = TryAddCornerConnectingTalent(base_talent, -90, 0);
        Talent right_straight = TryAddStraightConnectingTalent(right_corner, -90, 1);

        // Two steps forward, then two to each side; each side then goes one forward and two back
        // toward the centre.
        Talent b_straight_1 = TryAddStraightConnectingTalent(base_talent, 0, 2);
        Talent b_straight_2 = TryAddStraightConnectingTalent(b_straight_1, -90, 2);
        Talent b_straight_3 = TryAddStraightConnectingTalent(b_straight_1, 90, 2);
        
        Talent extent_1 = TryAddStraightConnectingTalent(b_straight_2, 0, 1);
        Talent extent_2 = TryAddStraightConnectingTalent(b_straight_3, 0, 1);

        Talent extent_3 = TryAddStraightConnectingTalent(extent_1, 90, 2);
        Talent extent_4 = TryAddStraightConnectingTalent(extent_2, -90, 2);

        TryAddExtent(mid_b_straight, 90);
        TryAddExtent(right_straight, -90);
        TryAddExtent(extent_3, 0);
        
        return placement;
    }
}
