/*
 * Defines a four-pack boss combo. The four pack types are drawn from the threat boss pool, and the
 * i-th chosen pack is sent in the i-th direction listed here, so each pack arrives from a
 * different side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossRush2Pack : ComboEnemyPack
{
	public override TalentRarity Rarity => TalentRarity.Mythic;

	public override string RepresentativeTalentIcon => "EyesOnThePrize";

	protected override int EnemyPacksToSpawn => 4;

	/// <summary>
	/// The base class pairs these by index, so reordering this list changes which chosen pack comes
	/// from which side.
	/// </summary>
	protected override List<Direction> GetForcedDirections ()
	{
		List<Direction> direction_force_list = new List<Direction> ();
		direction_force_list.Add (Direction.North);
		direction_force_list.Add (Direction.South);
		direction_force_list.Add (Direction.East);
		direction_force_list.Add (Direction.West);
		return direction_force_list;
	}

	public override List<Type> GenerateEnemyPackPool ()
	{
		return WavesModeManager.GetThreatBossPackTypes ();
	}		
}
