/*
 * Builds one tile of a talent layout by adding talents around an existing base talent. A
 * subclass's Extend override first calls the base Extend, which starts a fresh TilePlacement with
 * zero-size bounds at the base talent and records the extend direction and the base talent. Every
 * helper below reads that shared state, so the helpers only work after that call. Positions are
 * given as rotations in degrees relative to the extend direction and turned into cardinal offsets.
 * Each accepted talent grows the placement's bounds and is owned by it, while TilePlacement keeps
 * the bounds and the open extents keyed by talent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class TalentTile
{
	protected TileTalentStructure tileStructure;
	protected Direction mostRecentExtendDirection;
	public TilePlacement MostRecentTilePlacement;
	public abstract string TileGroupID { get; }
	public abstract bool IsStartingTile { get; }
	
	public TalentTile(TileTalentStructure tile_structure) => tileStructure = tile_structure;

	public virtual TilePlacement Extend(Talent base_talent, Direction direction)
	{
		MostRecentTilePlacement = new TilePlacement();
		mostRecentExtendDirection = direction;
		MostRecentTilePlacement.TileBounds = new Bounds(
			base_talent.Position, Vector3.zero);

		baseTalent = base_talent;

		return MostRecentTilePlacement;
	}

	/// <summary>
	/// Places a talent `length` steps in one direction, where rotation 0 is the extend direction
	/// itself.
	/// </summary>
	protected Talent TryAddStraightConnectingTalent(Talent talent, int rotation, int length)
	{
		Direction direction = GetRotationRelativeToExtendDirection(rotation);
		Vector2 offset = GetOffsetForDirection(direction, length);

		return TryAddConnectingTalent(talent, offset);
	}
	
	/// <summary>
	/// Adds one step in each of two rotated directions, which gives a diagonal. With the extend
	/// direction North, rotations 0 and -90 sum the up and left offsets.
	/// </summary>
	protected Talent TryAddCornerConnectingTalent(Talent talent, int first_rotation, int second_rotation)
	{
		Direction first_direction = GetRotationRelativeToExtendDirection(first_rotation);
		Direction second_direction = GetRotationRelativeToExtendDirection(second_rotation);
		
		Vector2 total_offset = GetOffsetForDirection(first_direction) + GetOffsetForDirection(second_direction);

		return TryAddConnectingTalent(talent, total_offset);
	}

	protected Talent TryAddConnectingTalent(Talent talent, Vector2 offset, bool forced=false)
	{
		// A null source returns null, so a chain of placements stops quietly once one step has
		// been rejected.
		if (talent == null)
			return null;

		Vector2 target_position = talent.Position + offset;
		// Placements owned by the tile being built, or by the tile that owns the base talent,
		// don't count here. Any other tile at the target aborts the add.
		bool has_potential_collision = tileStructure.GetTilePlacementCollisions(target_position).Exists(p =>
			p.TileInstanceID != MostRecentTilePlacement.TileInstanceID && p.TileInstanceID != baseTalent.OwningTilePlacement.TileInstanceID);

		if (has_potential_collision)
			return null;

		// Any other talent within 137.5 units that this tile doesn't own makes the spot ambiguous.
		// The add then goes ahead only when a talent already sits exactly at the target, and
		// otherwise it is dropped.
		bool has_confusing_collision = tileStructure.GetTalentsWithinRange(target_position, 137.5f)
			.Exists(t => t != talent && t.OwningTilePlacement != MostRecentTilePlacement);
		

		if (has_confusing_collision)
		{
			if (tileStructure.Debugging)
				Debug.LogError("Potentially confusing talent found and removed at: " + target_position);
			Talent confusing_talent = tileStructure.GetTalentAtPosition(target_position);

			if (confusing_talent != null)
			{
				if (tileStructure.Debugging)
				{
					Debug.LogError("Talent :" + confusing_talent.GetIndexedName() + " was at a position that is deemed too close" +
					               " to another talent at position: " + target_position);
					confusing_talent.MarkedForDebugging = true;
				}
			}
			else
			{
				return null;
			}
		}

		Talent added_talent =
			tileStructure.AddConnectionsToTalent(talent, 1, new List<Vector2>{offset})[0];

		// Every added talent first points along the extend direction, and subclasses override this
		// afterwards with TrySetTalentPrimaryConnectionDirection.
		added_talent.PrimaryConnectionDirection = mostRecentExtendDirection;

		// TileBounds is a field, so Encapsulate grows the stored Bounds in place.
		MostRecentTilePlacement.TileBounds.Encapsulate(added_talent.GetBounds());
		added_talent.OwningTilePlacement = MostRecentTilePlacement;
		
		return added_talent;
	}

	protected Direction GetRotationRelativeToExtendDirection(int rotation) => 
		RotateDirection(mostRecentExtendDirection, rotation);

	protected Direction RotateDirection(Direction direction, int rotation)
	{
		// Integer division truncates and a negative count wraps. For example, -90 gives -1, which
		// becomes 3 steps, so North turns to West.
		int num_increments = ((rotation / 90) % 4);
		if (num_increments < 0)
			num_increments += 4;
		for(int i = 0; i < num_increments; i++)
			direction = RotateDirectionByCardinalIncrement(direction);

		return direction;
	}

	private Direction RotateDirectionByCardinalIncrement(Direction direction)
	{
		List<Direction> directions = new List<Direction>() {Direction.North, Direction.East, Direction.South, Direction.West};
		int index = (directions.IndexOf(direction) + 1) % directions.Count;
		return directions[index];
	}

	protected Vector2 GetOffsetForDirection(Direction direction, int length=1)
	{
		Vector2 offset = Vector2.zero;
		switch (direction)
		{
			case Direction.North:
				offset = TalentStructure.CardinalUpOffset;
				break;
			case Direction.South:
				offset = TalentStructure.CardinalDownOffset;
				break;
			case Direction.East:
				offset = TalentStructure.CardinalRightOffset;
				break;
			case Direction.West:
				offset = TalentStructure.CardinalLeftOffset;
				break;
		}

		return offset * length;
	}

	protected void TryAddExtent(Talent extent, int rotation)
	{
		if(extent != null)
			MostRecentTilePlacement.TalentExtents.Add(extent, GetRotationRelativeToExtendDirection(rotation));
	}

	protected void TrySetTalentPrimaryConnectionDirection(Talent talent, int rotation)
	{
		if (talent != null)
		{
			talent.PrimaryConnectionDirection = GetRotationRelativeToExtendDirection(rotation);
		}
	}

	/// <summary>
	/// Links the three talents to each other and records the pair on the first one. If any of them
	/// is null, nothing is done.
	/// </summary>
	protected void TryAddTPieceConnectionPair(Talent talent, Talent talent_a, Talent talent_b, bool debugging=false)
	{
		if (talent == null || talent_a == null || talent_b == null)
			return;

		if (debugging)
		{
			talent.MarkedForDebugging = true;
			talent_a.MarkedForDebugging = true;
			talent_b.MarkedForDebugging = true;
		}

		ForceConnection(talent, talent_a);
		ForceConnection(talent, talent_b);
		ForceConnection(talent_a, talent_b);
		
		talent.TPieceConnectionPairIndices.Add((talent_a.Index, talent_b.Index));

		talent.IsLoneTalent = talent.TalentIsLoneTalent(talent_a, talent_b);
		talent_a.IsLoneTalent = talent_a.TalentIsLoneTalent(talent, talent_b);
		talent_b.IsLoneTalent = talent_b.TalentIsLoneTalent(talent_a, talent);
	}

	protected void ForceConnection(Talent from, Talent to)
	{
		// The offset is the exact gap between the two talents, so the connection targets `to`'s
		// position.
		Vector2 fault = to.Position - from.Position;
		TryAddConnectingTalent(from, fault, true);
	}

	private Talent baseTalent;

}

public class TilePlacement
{
	public string TileInstanceID;
	public Bounds TileBounds;

	public bool ExtentIsContainedWithinThisTile(Talent t) => TalentExtents.Keys.Contains(t);
	// THIS TALENT SHOULD BE THE REAL TALENT FROM THE TILE STRUCTURE (uninstantiated)
	public Dictionary<Talent, Direction> TalentExtents = new Dictionary<Talent, Direction>();
}
