/*
 * Builds the talent tree out of tiles. Initialise instantiates every concrete TalentTile type,
 * keeps those in Valid_Tile_Groups, and splits them into start and body tiles. Generate then grows
 * a tree from a start tile, either around a chosen test tile type or randomly. Growth keeps a list
 * of open extents (a talent plus the direction it may be extended in), always extends the lowest
 * one, and moves south-facing, near-centre sideways and overlapped extents into the dead-end
 * lists. After the body tiles are laid, portals are attached to high extents, and talents are then
 * linked to neighbours one, two or three 125-unit grid steps away.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using InControl;
using UnityEngine.Events;
using UnityEngine.Assertions;

[Category("Core")]
public class TileTalentStructure : SpillTalentStructure
{
    /// <summary>
    /// Appended to the tile type name to form each placement's instance id; it rises once per
    /// completed AddTilePlacement.
    /// </summary>
    public int TilesPlaced;

    /// <summary>
    /// During Initialise, only tiles whose TileGroupID appears here are kept.
    /// </summary>
    public static List<string> Valid_Tile_Groups = new List<string>
    {
        "Set1"
    };

    /// <summary>
    /// When TestTileType matches a loaded tile, Generate builds the short test tree from that tile
    /// in TestDirection instead of a random tree.
    /// </summary>
    public Type TestTileType;
    public Direction TestDirection;

    /// <summary>
    /// Raised once per placement, after its extents have been merged and filtered.
    /// </summary>
    public UnityEvent<TilePlacement> OnTilePlaced = new UnityEvent<TilePlacement>();

    public List<TalentTile> StartTiles = new List<TalentTile>();
    public List<TalentTile> BodyTiles = new List<TalentTile>();
    public List<TalentTile> AllTiles = new List<TalentTile>();

    /// <summary>
    /// With a test tile, true grows body tiles around it and false places the test tile alone.
    /// </summary>
    public bool TestTree = true;
    private bool expandStartTile = false;

    /// <summary>
    /// Scales tile bounds, e.g. 100 by 80 becomes 125 by 100, so talents near tile ends register in
    /// GetTilePlacementCollisions.
    /// </summary>
    private const float BOUNDS_COLLISION_MULTIPLIER = 1.25f;
    /// <summary>
    /// Number of body placement attempts for a random tree; the test tree uses 10.
    /// </summary>
    private const int GENERATED_TREE_DEPTH = 200;
    private const int TEST_TREE_DEPTH = 10;
    /// <summary>
    /// Checked before each placement, so the final talent count can pass 750 by up to one tile's
    /// worth of talents.
    /// </summary>
    private const int MAXIMUM_GENERATED_TREE_TALENTS = 750;

    public List<TilePlacement> CurrentTilePlacements = new List<TilePlacement>();
    /// <summary>
    /// Open extents; AddTilePlacement always consumes the one with the lowest y.
    /// </summary>
    public List<KeyValuePair<Talent, Direction>> RemainingExtents = new List<KeyValuePair<Talent, Direction>>();

    /// <summary>
    /// Filled by FilterExtents. When PortalsCanAppearLower is set, portals may use these extents,
    /// and three-step bridging is tried only for talents in DeadEnds.
    /// </summary>
    public List<KeyValuePair<Talent, Direction>> DeadEndExtents = new List<KeyValuePair<Talent, Direction>>();
    public List<Talent> DeadEnds = new List<Talent>();

    /// <summary>
    /// Talents within one grid step (125 units) of any position here skip their own reconnection
    /// pass.
    /// </summary>
    private List<Vector2> reconnectedTalentPositions = new List<Vector2>();

    public override void Initialise()
    {
        base.Initialise();

        runManager.SetRunInitState();

        List<Type> tile_types = TypeUtility.GetNonAbstractInheritedTypesOfType<TalentTile>();

        for (int i = 0; i < tile_types.Count; i++)
        {
            // Each tile type is constructed with this structure as its single argument, so every
            // concrete TalentTile needs a matching constructor.
            TalentTile tile = (TalentTile)Activator.CreateInstance(tile_types[i], this);

            if (Valid_Tile_Groups.Contains(tile.TileGroupID))
            {
                if (tile.IsStartingTile)
                {
                    StartTiles.Add(tile);
                }
                else
                {
                    BodyTiles.Add(tile);
                }

                AllTiles.Add(tile);
            }
        }
    }

    public override void Generate()
    {
        base.Generate();

        CurrentTilePlacements.Clear();
        RemainingExtents.Clear();

        // Null when TestTileType is unset or matches no loaded tile, which falls through to a
        // random tree.
        TalentTile test_tile = AllTiles.FirstOrDefault(t => t.GetType() == TestTileType);

        if(test_tile != null)
        {
            GenerateTestTileTree(test_tile);
        }
        else
        {
            GenerateRandomlyTiledTree();
        }
    }

    private void GenerateTestTileTree(TalentTile test_tile)
    {
        if (TestTree)
        {
            if (test_tile.IsStartingTile)
            {
                GenerateTree(test_tile, BodyTiles, TEST_TREE_DEPTH, start_direction: TestDirection);
            }
            else
            {
                // A non-start test tile serves both as the start tile and as the only body tile.
                TalentTile blank_start_tile = test_tile;

                GenerateTree(blank_start_tile, new List<TalentTile>() { test_tile }, TEST_TREE_DEPTH, start_direction: TestDirection);
            }
        }
        else
        {
            // With an empty body list, GenerateTree returns right after the start tile, before
            // portals and reconnection.
            GenerateTree(test_tile, new List<TalentTile>(), TEST_TREE_DEPTH, start_direction: TestDirection);
        }
    }

    private void GenerateRandomlyTiledTree()
    {
        TalentTile blank_start_tile = GetRandomStartTile();
        GenerateTree(blank_start_tile, BodyTiles, GENERATED_TREE_DEPTH, maximum_talents: MAXIMUM_GENERATED_TREE_TALENTS);
    }

    private void GenerateTree(TalentTile start_tile, List<TalentTile> body_tiles, int depth, int maximum_talents = -1, Direction start_direction = Direction.North)
    {
        // Seed extent from the default talent. Being the only entry, it is the lowest and is
        // consumed when AddTilePlacement attaches the start tile.
        RemainingExtents.Add(new KeyValuePair<Talent, Direction>(DefaultTalent, start_direction));

        // add the starting tile placement
        TilePlacement start_tile_placement = AddTilePlacement(start_tile);

        if (expandStartTile)
        {
            // branch out from the starting tile
            List<KeyValuePair<Talent, Direction>> start_tile_exents = start_tile_placement.TalentExtents.ToList();

            for (int i = 0; i < start_tile_exents.Count; i++)
            {
                KeyValuePair<Talent, Direction> extent = start_tile_exents[i];

                // These extensions bypass AddTilePlacement, so they get no instance id, consume no
                // extent, are not filtered and do not raise TilesPlaced or OnTilePlaced.
                TilePlacement extended_placement = ExtendTalentTile(GetRandomTilePlacement(body_tiles), extent.Key, extent.Value);
                RemainingExtents.AddRange(extended_placement.TalentExtents);
            }
        }
        else
        {
            RemainingExtents.AddRange(start_tile_placement.TalentExtents);
        }

        // An empty body list ends generation here, so no portals are placed and no reconnection
        // runs.
        if (body_tiles.Count <= 0)
        {
            return;
        }

        // add all the remaining tiles
        for (int i = 0; i < depth; i++)
        {
            // Example: with the cap at 750 and 748 talents, one more tile is still placed.
            if (maximum_talents >= 0 && talentManager.TalentsByIndex.Count >= maximum_talents)
            {
                break;
            }

            // If no extents remain, AddTilePlacement logs an error and returns null on every
            // remaining iteration, and the loop keeps going.
            AddRandomTilePlacement(body_tiles);
        }

        // Portals are added before reconnection, so the portal talents are also included in the
        // reconnection pass.
        AddPortals();

        // after all talents have been instantiated, go and connect them all up
        AttemptToReconnectTalents();
    }

    private void AttemptToReconnectTalents()
    {
        // Snapshot taken before any reconnection, so bridge talents added by
        // TryAddTripleReconnection are not visited themselves.
        List<Talent> all_talents = talentManager.TalentsByPosition.Values.ToList();

        int reconnected_normally = 0;
        int reconnected_individually = 0;

        for (int i = 0; i < all_talents.Count; i++)
        {
            Talent t = all_talents[i];

            // Skips talents within one grid step of a talent that already gained a link.
            if (reconnectedTalentPositions.Exists(p => Vector2.Distance(p, t.Position) <= 125.0f))
            {
                reconnected_normally++;
                continue;
            }

            AttemptToReconnectTalentInAllDirections(all_talents[i]);
            reconnected_individually++;
        }
    }

    private void AddPortals()
    {
        // While a challenge is running, portals are generated only for LongStrangeTripChallenge.
        if(challengeManager.ChallengeIsInProgress && challengeManager.CurrentChallenge as LongStrangeTripChallenge == null)
        {
            return;
        }

        if (RemainingExtents.Count <= 0)
        {
            // this shouldn't happen...
            return;
        }

        // Sorted highest first, so the first entry supplies the tallest y used for the height
        // threshold.
        List<KeyValuePair<Talent, Direction>> extents = RemainingExtents.OrderByDescending(e => e.Key.Position.y).ToList();

        float height_fraction_to_spawn = runManager.CharacterSheet.PortalsCanAppearLower ? 0.5f : 0.8f;
        // Example: a top extent at y 4000 gives a minimum of 3200 normally and 2000 when portals
        // can appear lower.
        float minimum_height_for_portal = extents.FirstOrDefault().Key.Position.y * height_fraction_to_spawn;

        if (runManager.CharacterSheet.PortalsCanAppearLower)
        {
            extents.AddRange(DeadEndExtents);
            // With lower portals, dead-end extents join the list and it is shuffled, so candidates
            // are visited in random order rather than highest first.
            extents = extents.OrderBy(e => UnityEngine.Random.value).ToList();
        }

        int total_portals_added = 0;
        int extent_index = -1;

        // ensure that a talent doesn't spawn on top of another portal because we don't want that...
        List<Vector2> placed_portal_positions = new List<Vector2>();

        // Lower portals must be at least 937.5 units (7.5 steps) in straight-line distance from
        // every placed portal; otherwise only a horizontal gap of 625 units (5 steps) is required.
        bool CanPlacePortal(KeyValuePair<Talent, Direction> extent)
        {
            Vector2 talent_position = extent.Key.Position;

            if (talent_position.y < minimum_height_for_portal)
            {
                return false;
            }

            if (runManager.CharacterSheet.PortalsCanAppearLower)
            {
                if (placed_portal_positions.Exists(r => Vector3.Distance(r, talent_position) < 937.5f))
                {
                    return false;
                }
            }
            else
            {
                if (placed_portal_positions.Exists(s => Mathf.Abs(s.x - talent_position.x) < 625.0f))
                {
                    return false;
                }
            }

            return true;
        }

        // place as many as 8 portals or not
        while (total_portals_added  < 8)
        {
            extent_index++;

            if (extent_index >= extents.Count)
            {
                // we don't have enough extents to even try placing this many portals. we're fine though: just move on to the next batch of structures we need to do
                break;
            }

            KeyValuePair<Talent, Direction> extent = extents[extent_index];

            if (CanPlacePortal(extent))
            {
                Vector2 extending_direction = InputManager.DirectionVectors[extent.Value];
                // The portal sits one grid step past the extent talent in its extending direction
                // and is linked from both sides.
                Vector2 portal_talent_position = extent.Key.Position + (extending_direction * 125.0f);

                // add a portal in this location
                Talent portal_talent = AddRandomPortalTalent(portal_talent_position);

                extent.Key.ConnectToTalent(portal_talent);
                portal_talent.ConnectToTalent(extent.Key);

                placed_portal_positions.Add(portal_talent_position);

                total_portals_added++;
            }
        }
    }

    private void AttemptToReconnectTalentInAllDirections(Talent t)
    {
        int reconnected_count = 0;

        // For each of directions 0 to 3, a one-step neighbour is tried first, then a two-step one,
        // then, only for dead-end talents, a three-step one joined by a new bridge talent.
        for (int d = 0; d < 4; d++)
        {
            Direction check_direction = (Direction)d;

            Talent talent = null;

            Vector2 direction_unit_vector = InputManager.DirectionVectors[check_direction] * 125.0f;

            // Neighbours are looked up by exact position key, so only talents exactly on the
            // 125-unit grid offsets are found.
            if (talentManager.TalentsByPosition.TryGetValue(t.Position + direction_unit_vector, out talent)
                && TryReconnection(t, talent, InputManager.DirectionVectors[check_direction]))
            {
                reconnected_count++;
            }
            else
            {
                Vector2 direction_double_unit_vector = 2.0f * direction_unit_vector;

                if (talentManager.TalentsByPosition.TryGetValue(t.Position + direction_double_unit_vector, out talent)
                    && TryReconnection(t, talent, InputManager.DirectionVectors[check_direction]))
                {
                    reconnected_count++;
                }
                else
                {
                    if (DeadEnds.Contains(t))
                    {
                        Vector2 direction_triple_unit_vector = 3.0f * direction_unit_vector;

                        if (talentManager.TalentsByPosition.TryGetValue(t.Position + direction_triple_unit_vector, out talent) && ReconnectionIsValid(t, talent, InputManager.DirectionVectors[check_direction])
                            && TryAddTripleReconnection(t, talent, InputManager.DirectionVectors[check_direction]))
                        {
                            reconnected_count++;
                        }
                    }
                }
            }
        }

        // Only talents that gained at least one link are recorded, which makes their close
        // neighbours skip the pass.
        if (reconnected_count > 0)
        {
            reconnectedTalentPositions.Add(t.Position);
        }
    }

    private bool TryAddTripleReconnection(Talent a, Talent b, Vector2 direction)
    {
        if (!ReconnectionIsValid(a, b, direction))
        {
            return false;
        }

        // A coin flip decides whether the bridge sits one or two steps from a.
        bool add_single_unit_talent = UnityEngine.Random.value < 0.5f ? true : false;

        Vector2 single_unit_talent_position = a.Position + (direction * 125.0f);
        Vector2 double_unit_talent_position = a.Position + (direction * 2.0f * 125.0f);

        Vector2 add_position = add_single_unit_talent ? single_unit_talent_position : double_unit_talent_position;

        // Both intermediate cells must be valid and empty, even though only one of them receives
        // the bridge talent.
        if (talentManager.InvalidTalentPositions.Contains(single_unit_talent_position) || talentManager.InvalidTalentPositions.Contains(double_unit_talent_position))
        {
            return false;
        }

        if (talentManager.TalentsByPosition.ContainsKey(single_unit_talent_position) || talentManager.TalentsByPosition.ContainsKey(double_unit_talent_position))
        {
            return false;
        }

        Talent talent_to_reconnect = AddRandomTalent(add_position);

        if (talent_to_reconnect == null)
        {
            return false;
        }

        // The bridge joins a's tile placement, so later validity checks treat a link between it
        // and a's tile as same-tile and reject it.
        talent_to_reconnect.OwningTilePlacement = a.OwningTilePlacement;

        // it you bork this up, the Coils Tile creates an enclosed circle of Talents which are hard to get out of
        talent_to_reconnect.ReconnectionDisallowed = true;

        a.ConnectToTalent(talent_to_reconnect);
        talent_to_reconnect.ConnectToTalent(b);

        return true;
    }

    private bool TryReconnection(Talent a, Talent b, Vector2 direction)
    {
        bool reconnected = ReconnectionIsValid(a, b, direction);

        if (reconnected)
        {
            // Only a.ConnectToTalent(b) is called here, whereas portal linking calls
            // ConnectToTalent on both sides.
            a.ConnectToTalent(b);
        }

        return reconnected;
    }

    private bool ReconnectionIsValid(Talent a, Talent b, Vector2 direction)
    {
        // A link is rejected for lone talents, for two talents of one placement, for an existing
        // link, or when either side cannot take a connection facing the other.
        if (a.IsLoneTalent || b.IsLoneTalent)
        {
            // this is a disconnected talent that should never be reconnected
            return false;
        }

        if (a.OwningTilePlacement == b.OwningTilePlacement || a.Connections.Contains(b))
        {
            return false;
        }

        // b is checked with the negated direction because the link enters b from the opposite
        // side.
        if (!a.CanAddConnectionInDirection(direction) || !b.CanAddConnectionInDirection(-direction))
        {
            return false;
        }

        return true;
    }

    // picks a random position to place the tile based on the remaining positions on all placed tiles
    // picks a random tile type based on the allowed positions for that tile
    public TilePlacement AddRandomTilePlacement(List<TalentTile> possible_tiles)
    {
        // The tile is chosen uniformly from the list; the position always comes from the lowest
        // open extent in AddTilePlacement.
        TalentTile random_tile = GetRandomTilePlacement(possible_tiles);

        // this is the result of trying to place the tile we just got / picked
        return AddTilePlacement(random_tile);
    }

    public TalentTile GetRandomTilePlacement(List<TalentTile> possible_tiles)
    {
        // Random.Range with integers excludes the upper bound, so any index is valid; an empty
        // list throws.
        return possible_tiles[UnityEngine.Random.Range(0, possible_tiles.Count)];
    }

    public TilePlacement AddTilePlacement(TalentTile tile)
    {
        if (RemainingExtents.Count <= 0)
        {
            UnityEngine.Debug.LogError("Trying to extend the tree but no valid extents remain.");
            return null;
        }

        // Despite the variable name, this is not random: it takes the extent with the lowest y,
        // and ties go to the earliest entry because OrderBy keeps list order.
        KeyValuePair<Talent, Direction> random_extent = RemainingExtents.OrderBy(e => e.Key.Position.y).FirstOrDefault();

        // now place it on the tree
        TilePlacement placed_tile = ExtendTalentTile(tile, random_extent.Key, random_extent.Value);

        // TilesPlaced counts every tile type, so a tile placed fifth gets its type name followed
        // by 4.
        string instance_id = tile.GetType().Name + TilesPlaced.ToString();
        placed_tile.TileInstanceID = instance_id;

        RemainingExtents.AddRange(placed_tile.TalentExtents.ToList());

        // The consumed extent is removed after the new ones are added, and then the whole list is
        // filtered again on every placement.
        RemainingExtents.Remove(random_extent);
        FilterExtents(RemainingExtents);

        TilesPlaced++;

        OnTilePlaced.Invoke(placed_tile);

        return placed_tile;
    }

    // remove extents that are going to cause trouble
    private void FilterExtents(List<KeyValuePair<Talent, Direction>> extents)
    {
        // Walks backwards so removing an entry does not shift the unvisited ones.
        for (int e = extents.Count - 1; e >= 0; e--)
        {
            KeyValuePair<Talent, Direction> extent = extents[e];

            Talent connected_talent = extent.Key;

            if (extent.Value == Direction.South)
            {
                // all talents pointing south are considered to always be dead ends
                DeadEnds.Add(extent.Key);
                DeadEndExtents.Add(extent);
                extents.Remove(extent);
            }
            else
            {
                // the tiles so close to the middle that placing any talents off them os going to risk goofy layouts
                if (extent.Key.Position.y / Mathf.Abs(extent.Key.Position.x) < 3.0f)
                {
                    if (extent.Value == Direction.West || extent.Value == Direction.East)
                    {
                        // force no off direction spawns
                        DeadEnds.Add(extent.Key);
                        DeadEndExtents.Add(extent);
                        extents.Remove(extent);
                        continue;
                    }
                }

                // The talent's own tile counts once, so more than one hit means another padded
                // tile's bounds also cover this position.
                if (GetTilePlacementCollisions(connected_talent.Position).Count > 1)
                {
                    // make sure any talent at a position that ended up being overlapped by two tiles is considered to be a dead end
                    DeadEnds.Add(extent.Key);
                    DeadEndExtents.Add(extent);
                    extents.Remove(extent);
                }
            }
        }
    }

    public List<TilePlacement> GetTilePlacementCollisions(Vector2 position)
    {
        // Scans every placement on each call; the bounds are those already padded by
        // ExtendTalentTile.
        return CurrentTilePlacements.Where(p => p.TileBounds.Contains(position)).ToList();
    }


    private TilePlacement ExtendTalentTile(TalentTile extent_tile, Talent base_talent, Direction direction)
    {
        TilePlacement placed = extent_tile.Extend(base_talent, direction);

        // pad it a little, because a lot of things were coming up as not being legally connectable around the ends of some talents
        placed.TileBounds.size *= BOUNDS_COLLISION_MULTIPLIER;

        CurrentTilePlacements.Add(placed);

        return placed;
    }


    private TalentTile GetRandomStartTile()
    {
        // Empty StartTiles makes this throw, since no group filter match left any start tile.
        return StartTiles[UnityEngine.Random.Range(0, StartTiles.Count)];
    }

    private TalentTile GetRandomBodyTile()
    {
        return BodyTiles[UnityEngine.Random.Range(0, BodyTiles.Count)];
    }
}
